/*
 * Caches the current user loaded through ServiceContext.UserService and keeps a few true/false
 * flags in Preferences under fixed keys.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

/// <summary>目前使用者: read from and kept through ServiceContext.UserService (the local user table); one-time flags in Preferences.</summary>
public class UserInfoService : IUserInfoService
{
    UserInfo currentUser;

    /// <summary>
    /// Loads on first use and reuses the object after that. A null load, or SetCurrentUser(null),
    /// makes the next call load again.
    /// </summary>
    public UserInfo GetCurrentUser() => currentUser ??= ServiceContext.UserService.GetCurrentUser().Result;

    public void SetCurrentUser(UserInfo user) => currentUser = user;

    public void ChangeUserName(string userName, byte[] image)
    {
        // Edits the shared cached object in place, so every holder of that reference sees the new
        // name and image.
        var user = GetCurrentUser();
        if (user == null)
            return;
        user.UserName = userName;
        user.UserImage = image;
    }

    public bool GetGuideSetting() => Preferences.Get("GuideViewed", false);

    public void SetGuideStetting(bool viewed = true) => Preferences.Set("GuideViewed", viewed);

    public bool GetFirstAwardSetting() => Preferences.Get("FirstAward", false);

    public void SetFirstAwardSetting(bool first = true) => Preferences.Set("FirstAward", first);

    public void SetFirstInvoiceListRead(bool first) => Preferences.Set("FirstInvoiceListRead", first);

    /// <summary>
    /// Unlike the other flags, this one reads as true until it is first set.
    /// </summary>
    public bool GetFirstInvoiceListRead() => Preferences.Get("FirstInvoiceListRead", true);

    public void SetIosScreenShotAlert(bool popup) => Preferences.Set("IosScreenShotAlert", popup);
}
