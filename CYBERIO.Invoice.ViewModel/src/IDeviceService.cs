/*
 * Groups device-level operations behind one interface so view models can use them without platform
 * code. These cover device ID, brightness, push topics, NFC reading, screenshots, clipboard, image
 * scanning and widgets.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYBERIO.Invoice.ViewModel
{
    public interface IDeviceService
    {
        /// <summary>
        /// isOldKey defaults to false when omitted.
        /// </summary>
        Task<string> GetDeviceID(bool isOldKey = false);
        float SetBrightness(float value);
        float GetDefaultBrightness();
        void OpenGoogleMap(string address);
        string GetPushId();
        void SubscribePush(string topic);
        void UnSubscribePush(string topic);
        /// <summary>
        /// Returns an NFCStatus right away, while readerResult receives a flag and a string later.
        /// </summary>
        NFCStatus StartNFCReader(CardTypes cardType, Action<bool, string> readerResult);
        void StopNFCReader();
        string GetOSVersion();
        string GetDeviceModel();
        string GetOS();
        void CloseApp();

        void DisableScreenShot();
        void EnableScreenShot();
        bool IsRootOrJailbreaking();
        void UpdateWidget(string mobileBarcode);

        void SetiOSGroupData(string value);

        void SetTextToClipboard(string text);

        string Scan(byte[] image);

        /// <summary>
        /// Takes a CropRect with the image and returns a list of strings, where Scan returns one
        /// string.
        /// </summary>
        List<string> MultiScan(byte[] image, CropRect rectangle);

        void SetMemberShipCardWidget(List<MemberCard> memberCards);
    }
}
