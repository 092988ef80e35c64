/*
 * Holds the current user and boolean flags that view models read and write. Most flags have a
 * getter and a setter, but the iOS screenshot alert flag has only a setter.
 */
namespace CYBERIO.Invoice.ViewModel
{
    public interface IUserInfoService
    {
        UserInfo GetCurrentUser();

        void SetCurrentUser(UserInfo user);


        void ChangeUserName(string userName,byte[] image);

        bool GetGuideSetting();

        /// <summary>
        /// viewed defaults to true, as first does in SetFirstAwardSetting.
        /// </summary>
        void SetGuideStetting(bool viewed = true);
        
        bool GetFirstAwardSetting();

        void SetFirstAwardSetting(bool first = true);

        void SetFirstInvoiceListRead(bool first);
        
        bool GetFirstInvoiceListRead();

        void SetIosScreenShotAlert(bool popup);
    }
}
