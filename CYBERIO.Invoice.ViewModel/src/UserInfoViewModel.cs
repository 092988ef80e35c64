/*
 * Edits the user's nickname and avatar image, both read from CurrentUser at construction. Tapping
 * the avatar reads a picked image into ImgSource and marks it changed. OnSubmit sends the nickname
 * to the server, then updates the local user, signals the menu to reload, saves the user info and
 * leaves the page. GoBack asks before leaving with an unsaved nickname, and screenshots are off
 * while the page is shown.
 */
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.IO;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 暱稱ID修改.
    /// </summary>
    public class UserInfoViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only after an image is picked and never reset, it lets a submit with an unchanged
        /// nickname still save.
        /// </summary>
        private bool hasImageChange;

        private string nickName;
        public string NickName
        {
            get { return nickName; }
            set
            {
                nickName = value;
                RaisePropertyChange(nameof(NickName));
            }
        }
        public ICommand OnSubmit { get; set; }
        public ICommand OnTappedAvatar { get; set; }

        private byte[] imgSource;

        public byte[] ImgSource
        {
            get { return imgSource; }
            set { imgSource = value; RaisePropertyChange(nameof(ImgSource));}
        }

        public UserInfoViewModel()
        {
            var user = CurrentUser;
            if (user != null)
            {
                NickName = user.UserName;
                ImgSource = user.UserImage;
            }

            OnSubmit = new DelayCommand(async async => {
                if (!await ValidAndAlert())
                {
                    return;
                }
                // With the nickname equal to UserName and no new image, there is nothing to send,
                // so the page just goes back.
                if (NickName == UserName && !hasImageChange)
                {
                    GoBack();
                    return;
                }
                // Only the nickname goes in this request; the image reaches the local user through
                // ChangeUserName.
                var res = await ServiceContext.UserService.UpdateUserData(new UpdateUserDataReq
                {
                    NickName = NickName,
                });
                if (CheckResult(res, true))
                {
                    UnityContext.UserInfoService.ChangeUserName(NickName, ImgSource);
                    // The view model itself is the message and SystemKey.ReloadMenu is the token,
                    // so only recipients registered for that token receive it.
                    WeakReferenceMessenger.Default.Send<BaseViewModel, string>(this, SystemKey.ReloadMenu);
                    var updateSuccess = false;
                    using (LoadingScope)
                    {
                        var res2 = await ServiceContext.UserService.UpdateUserInfo(CurrentUser);
                        if (CheckResult(res2, true)) {
                            updateSuccess = true;
                        }
                    }
                    // The success alert needs UpdateUserInfo to pass, but the page goes back
                    // either way once the first update has succeeded.
                    if (updateSuccess)
                    {
                        await ShowAlert(Wordings.SuccessfulStorage);
                    }
                    GoBack();
                }
            });
            OnTappedAvatar = new DelayCommand(async async => {
                var data = await DependencyService.Get<IPicturePicker>().GetImageStreamAsync();
                if (data != null)
                {
                    byte[] buffer = new byte[1024];

                    using (MemoryStream ms = new MemoryStream())
                    {
                        int read;
                        // Copies the stream in chunks of up to 1024 bytes until Read returns 0.
                        // For example, a 2500-byte image can take reads of 1024, 1024 and 452
                        // bytes.
                        while ((read = data.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            ms.Write(buffer, 0, read);
                        }
                        ImgSource=ms.ToArray();
                    }
                    hasImageChange = true;
                }
            });
        }
        public override async void GoBack()
        {
            // Only a nickname that differs from UserName triggers the leave prompt; a new image
            // alone does not. A false alert result keeps the page open.
            if (UserName != NickName)
            {
                if (!await MessageService.Alert(Wordings.AlertTitle, Wordings.leaveConfirm, Wordings.AlertOK, Wordings.AlertCancel))
                {
                    return;
                }
            }
            base.GoBack();
        }
        public override void OnAppearing()
        {
            base.OnAppearing();
            UnityContext.DeviceService.DisableScreenShot();
        }
        public override void OnDisappearing()
        {
            base.OnDisappearing();
            UnityContext.DeviceService.EnableScreenShot();
        }
    }
}
