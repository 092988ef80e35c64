/*
 * Builds the four pages of the first-run guide from three parallel text arrays. It also offers a
 * command that calls SetGuideStetting(true) and then opens the home page when CurrentUser is set,
 * or the login page otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class GuideViewModel : BaseViewModel
    {
        /// <summary>
        /// 到首頁
        /// </summary>
        public ICommand OnGoHome { get; set; }

        /// <summary>
        /// 說明項目
        /// </summary>
        public List<GuideItemViewModel> Items { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public GuideViewModel()
        {
            this.OnGoHome = new DelayCommand(async () =>
            {
                //註記已看過導引頁
                UnityContext.UserInfoService.SetGuideStetting(true);

                // The guide setting is saved before this branch, so it is saved whichever page
                // follows.
                if (this.CurrentUser != null)
                {
                    await this.NavigateAsync(new HomeViewModel());
                }
                else
                {
                    await this.NavigateAsync(new LoginViewModel());
                }
            });

            // The indexes must stay in step with the three text arrays; a fifth index without
            // matching text throws IndexOutOfRange.
            var pageIndex = new int[] { 0, 1, 2, 3 };

            var titles = new string[]
            {
                "手機條碼即時通",
                "主動對獎最貼心",
                "中獎獎金即時匯",
                "載具歸戶好便利",
            };

            // &#x0a; is the XML character reference for a line feed; here it stays as literal
            // characters in the C# string.
            var contents = new string[]
            {
                "輸入財政部電子發票整合服務平台之&#x0a;手機號碼及驗證碼(密碼)即可使用。",
                "已歸戶於手機條碼之雲端發票及自行&#x0a;輸入之發票號碼可自動幫您對獎。",
                "只要設定好個人金融帳戶，中獎獎金&#x0a;就能即時匯入指定帳戶。",
                "將非會員載具歸戶至手機條碼，即享&#x0a;有中獎通知、查詢、捐贈等服務。",
            };

            var foots = new string[]
            {
                "舊雨新知皆歡迎、雲端發票好智慧",
                "各類發票一把抓、對獎迅速又正確",
                "領獎不用跑出門、安全省時又便利",
                "消費資訊大整合、發票紀錄隨手查",
            };

            // Each index reads the same position from all three arrays, so index 2 takes the third
            // title, content and foot. The list keeps the order of pageIndex.
            this.Items = pageIndex.Select(x =>
            new GuideItemViewModel()
            {
                PageIndex = x,
                Title = titles[x],
                Content = contents[x],
                Foot = foots[x],
            }).ToList();
        }
    }

    /// <summary>
    /// 說明項目
    /// </summary>
    public class GuideItemViewModel
    {
        public int PageIndex { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Content and Foot have internal setters, unlike PageIndex and Title, so only this
        /// assembly can set them.
        /// </summary>
        public string Content { get; internal set; }

        public string Foot { get; internal set; }
    }
}
