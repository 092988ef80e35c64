/*
 * Turns navigation keys into pages and puts them in place. KeyName reduces a key to a name,
 * CreatePage looks that name up in PageMap, builds the page and attaches the view model, and
 * NavigateAsync decides whether to replace the main page or push onto the current stack. The main
 * page is a NavigationPage before login and a FlyoutPage with a NavigationPage as Detail after it,
 * so Flyout, CurrentNavigation and Navigation are worked out again from
 * Application.Current.MainPage on every call instead of being stored.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

/// <summary>
/// 頁面跳轉: a key (a view model, its type name, nameof, or a PageKeys string) is taken to its page by PageMap.
/// A handed-in view model becomes the page's BindingContext (for a tab host, the BindingContext of the tab it names,
/// which is then selected). Pushes go on the current NavigationPage (the flyout's Detail after login).
/// </summary>
public class NavigationService : INavigationService
{
    /// <summary>View model type name (or PageKeys string) -> page type.</summary>
    public static readonly Dictionary<string, Type> PageMap = new Dictionary<string, Type>
    {
        [nameof(AboutViewModel)] = typeof(AboutPage),
        [nameof(AreaViewModel)] = typeof(AreaPage),
        [nameof(AwardDetailViewModel)] = typeof(AwardDetailPage),
        [nameof(AwardFastViewModel)] = typeof(AwardsTabedPage),
        [nameof(AwardHistoryDetailViewModel)] = typeof(AwardHistoryDetailPage),
        [nameof(AwardHistoryListViewModel)] = typeof(AwardsTabedPage),
        [nameof(AwardInvoiceImageViewModel)] = typeof(AwardInvoiceImagePage),
        [nameof(AwardListViewModel)] = typeof(AwardsTabedPage),
        [nameof(AwardsBankListViewModel)] = typeof(AwardsBankListPage),
        [nameof(AwardsTabedViewModel)] = typeof(AwardsTabedPage),
        [nameof(CardNoListViewModel)] = typeof(CardNoListPage),
        [nameof(CityViewModel)] = typeof(CityPage),
        [nameof(CreateCardBankListViewModel)] = typeof(CreateCardBankListPage),
        [nameof(CreateCardViewModel)] = typeof(CreateCardPage),
        [nameof(CreateInvoiceViewModel)] = typeof(InvoiceTabedPage),
        [nameof(CreateMemberCardViewModel)] = typeof(CreateMemberCardPage),
        [nameof(DeleteDataViewModel)] = typeof(DeleteDataPage),
        [nameof(DonateAreaTabedViewModel)] = typeof(DonateAreaTabedPage),
        [nameof(DonateInvoiceCheckViewModel)] = typeof(DonateInvoiceCheckPage),
        [nameof(DonateInvoiceViewModel)] = typeof(DonateAreaTabedPage),
        [nameof(DonateSettingViewModel)] = typeof(DonateAreaTabedPage),
        [nameof(EditPwdViewModel)] = typeof(EditPwdPage),
        [nameof(GuideViewModel)] = typeof(GuideCarouselPage),
        [nameof(HomeViewModel)] = typeof(HomePage),
        [nameof(IdentityDescViewModel)] = typeof(IdentityDescPage),
        [nameof(IntroduceViewModel)] = typeof(IntroducePage),
        [nameof(InvoiceDetailViewModel)] = typeof(InvoiceDetailPage),
        [nameof(LeafletMapViewModel)] = typeof(LeafletMapPage),
        [nameof(LoginViewModel)] = typeof(LoginPage),
        [nameof(ManuallyStoreViewModel)] = typeof(ManuallyStorePage),
        [nameof(MemberBarCodeViewModel)] = typeof(MemberBarCodePage),
        [nameof(MemberCardViewModel)] = typeof(MemberCardPage),
        [nameof(MembershipCardRegWebViewViewModel)] = typeof(MembershipCardRegWebViewPage),
        [nameof(MembershipCardShopListViewModel)] = typeof(MembershipCardShopListPage),
        [nameof(MenuViewModel)] = typeof(MenuPage),
        [nameof(MyBarCodeCarouseViewModel)] = typeof(MyBarCodeCarouselPage),
        [nameof(MyBarCodeViewModel)] = typeof(MyBarCodePage),
        [nameof(InvoiceTabedViewModel)] = typeof(InvoiceTabedPage),
        [nameof(MyInvoiceListViewModel)] = typeof(InvoiceTabedPage),
        [nameof(NotifyListViewModel)] = typeof(NotifyListPage),
        [nameof(NotifySettingViewModel)] = typeof(SysSettingPage),
        [nameof(PairNumberViewModel)] = typeof(PrizeNoTabedPage),
        [nameof(PolicyAnnounceTabedViewModel)] = typeof(PolicyAnnounceTabedPage),
        [nameof(PolicyAnnounceViewModel)] = typeof(PolicyAnnounceTabedPage),
        [nameof(PolicyAnnounceWebViewModel)] = typeof(PolicyAnnounceWebViewPage),
        [nameof(PrizeNoViewModel)] = typeof(PrizeNoTabedPage),
        [nameof(QAAnswerViewModel)] = typeof(QAAnswerPage),
        [nameof(QAQuestionClassViewModel)] = typeof(QAQuestionClassPage),
        [nameof(QAQuestionsViewModel)] = typeof(QAQuestionsPage),
        [nameof(QRCodeScanViewModel)] = typeof(InvoiceTabedPage),
        [nameof(ReceivePrizeListViewModel)] = typeof(ReceivePrizeListPage),
        [nameof(ReceivePrizeStep1ViewModel)] = typeof(ReceivePrizeStep1Page),
        [nameof(RegisterViewModel)] = typeof(RegisterPage),
        [nameof(RenameCarrierViewModel)] = typeof(RenameCarrierPage),
        [nameof(ResidentDescViewModel)] = typeof(ResidentDescPage),
        [nameof(ScanMemderCardViewModel)] = typeof(ScanMemberCardPage),
        [nameof(SysDataViewModel)] = typeof(SysDataPage),
        [nameof(TermsAgreeViewModel)] = typeof(TermsAgreePage),
        [nameof(TermsViewModel)] = typeof(TermsPage),
        [nameof(UserAwardsInfoViewModel)] = typeof(UserInfoTabbedPage),
        [nameof(UserInfoTabbedViewModel)] = typeof(UserInfoTabbedPage),
        [nameof(UserInfoViewModel)] = typeof(UserInfoTabbedPage),
        [PageKeys.GuideCarouse] = typeof(GuideCarouselPage),
        [PageKeys.AwardFastView] = typeof(AwardsTabedPage),
        [PageKeys.SysDataModel] = typeof(SysDataPage),
    };

    /// <summary>The flyout after login (null before).</summary>
    static FlyoutPage Flyout => Application.Current?.MainPage as FlyoutPage;

    /// <summary>The NavigationPage pushes go on: the flyout's Detail, or the main page.</summary>
    static NavigationPage CurrentNavigation => (Flyout?.Detail ?? Application.Current?.MainPage) as NavigationPage;

    /// <summary>
    /// Falls back to the main page's own Navigation when no NavigationPage is current; this needs
    /// Application.Current to be set.
    /// </summary>
    static INavigation Navigation => CurrentNavigation?.Navigation ?? Application.Current.MainPage.Navigation;

    /// <summary>
    /// True when a modal can be popped or the push stack has a page below the top one.
    /// </summary>
    public bool CanGoBack => Navigation.ModalStack.Count > 0 || Navigation.NavigationStack.Count > 1;

    /// <summary>The key's name: a view model's type name, or the string itself.</summary>
    public static string KeyName(object pageKey) => pageKey switch
    {
        string name => name,
        Type type => type.Name,
        null => null,
        _ => pageKey.GetType().Name
    };

    /// <summary>Makes the page of a key, with the handed-in view model (or the key itself when it is one) as BindingContext.</summary>
    public static Page CreatePage(object pageKey, object viewModel = null)
    {
        // A null key gives a null name, and TryGetValue then throws ArgumentNullException instead
        // of the ArgumentException below.
        var name = KeyName(pageKey);
        if (!PageMap.TryGetValue(name, out var pageType))
            throw new ArgumentException($"No page for '{name}'", nameof(pageKey));
        // A view model passed as the key also becomes the context. A Type or string key leaves
        // viewModel null, and the page keeps any context its XAML gives it.
        viewModel ??= pageKey is BaseViewModel ? pageKey : null;
        var page = (Page)Activator.CreateInstance(pageType);
        // For a tab host, the tab is found by the type name of the view model its XAML gave that
        // child.
        if (page is TabbedPage tabbed)
        {
            // Example: the key MyInvoiceListViewModel maps to InvoiceTabedPage; the child whose
            // BindingContext is a MyInvoiceListViewModel gets the handed-in view model and is
            // selected. A key that matches no child sets the host's BindingContext instead and
            // leaves the current tab as it is.
            var tab = tabbed.Children.FirstOrDefault(child => child.BindingContext?.GetType().Name == name);
            if (tab != null)
            {
                if (viewModel != null)
                    tab.BindingContext = viewModel;
                tabbed.CurrentPage = tab;
            }
            else if (viewModel != null)
                tabbed.BindingContext = viewModel;
        }
        else if (viewModel != null)
            page.BindingContext = viewModel;
        return page;
    }

    public async Task NavigateAsync(object pageKey, object viewModel = null)
    {
        var name = KeyName(pageKey);
        // This key opens no page; it goes back a step instead.
        if (name == PageKeys.CreateInvoiceBack)
        {
            await GoBackAsync();
            return;
        }
        // Home with no flyout yet swaps in a new flyout and drops the previous stack; once the
        // flyout exists, Home is pushed like any other page.
        if (name == nameof(HomeViewModel) && Flyout == null)
        {
            // After login or the splash: the flyout with the menu and the home page.
            Application.Current.MainPage = new FlyoutPage
            {
                Flyout = new MenuPage { Title = "Menu" },
                Detail = new NavigationPage(CreatePage(pageKey, viewModel))
            };
            return;
        }
        // Login replaces everything when a flyout is up or no NavigationPage exists yet; otherwise
        // it is pushed onto the pre-login stack.
        if (name == nameof(LoginViewModel) && (Flyout != null || CurrentNavigation == null))
        {
            // After logout (or from the splash): the login page alone.
            Application.Current.MainPage = new NavigationPage(CreatePage(pageKey, viewModel));
            return;
        }
        // Any other key with no NavigationPage as main page starts a new stack with that page as
        // its root.
        if (CurrentNavigation == null)
        {
            Application.Current.MainPage = new NavigationPage(CreatePage(pageKey, viewModel));
            return;
        }
        // Pushes onto the flyout Detail's stack after login, or onto the pre-login stack before
        // it.
        await Navigation.PushAsync(CreatePage(pageKey, viewModel));
    }

    public async Task<bool> NavigateDetailAsync(object pageKey, object viewModel = null)
    {
        // Read once so that the check and the assignment use the same flyout.
        var flyout = Flyout;
        if (flyout == null)
        {
            // Before login there is no Detail to replace, so it falls back to ordinary navigation
            // and returns false.
            await NavigateAsync(pageKey, viewModel);
            return false;
        }
        // Replaces the whole detail stack with a new root page and closes the menu.
        flyout.Detail = new NavigationPage(CreatePage(pageKey, viewModel));
        flyout.IsPresented = false;
        return true;
    }

    /// <summary>
    /// The modal goes on the current NavigationPage's Navigation, so on the flyout Detail after
    /// login.
    /// </summary>
    public Task PushModalAsync(object pageKey, object viewModel = null) => Navigation.PushModalAsync(CreatePage(pageKey, viewModel));

    /// <summary>
    /// Does nothing when no modal is open, so a second close tap has no effect.
    /// </summary>
    public Task PopModalAsync() => Navigation.ModalStack.Count > 0 ? Navigation.PopModalAsync() : Task.CompletedTask;

    public Task GoBackAsync()
    {
        // Modals come first because they sit above the push stack; the root page of the push stack
        // is never popped.
        if (Navigation.ModalStack.Count > 0)
            return Navigation.PopModalAsync();
        return Navigation.NavigationStack.Count > 1 ? Navigation.PopAsync() : Task.CompletedTask;
    }

    /// <summary>Back to the newest page of the key (a view model type or name), dropping the pages above it.</summary>
    public async Task GoBackAsync(object pageKey)
    {
        // NavigationStack lists pages from the root up.
        var stack = Navigation.NavigationStack;
        // The newest matching page; if none matches, the stack is left as it is.
        var target = stack.LastOrDefault(page => IsPageOf(page, pageKey));
        if (target == null)
            return;
        // Removes the pages between the target and the top, topmost first, so that a single
        // PopAsync then takes the top page off. Example: stack A,B,C,D with target B removes C,
        // then pops D. ToList copies the selection before RemovePage changes the stack.
        foreach (var page in stack.SkipWhile(page => page != target).Skip(1).Reverse().Skip(1).ToList())
            Navigation.RemovePage(page);
        // When the target is already on top, nothing is popped.
        if (stack.Last() != target)
            await Navigation.PopAsync();
    }

    public Task RemovePage(object pageKey)
    {
        // Removes each matching page except the root. ToList copies the matches before the stack
        // changes.
        foreach (var page in Navigation.NavigationStack.Where(page => IsPageOf(page, pageKey) && page != Navigation.NavigationStack[0]).ToList())
            Navigation.RemovePage(page);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Pops the current stack to its root; after login that is the Detail's first page, not the
    /// login page.
    /// </summary>
    public Task NavigateToRoot() => Navigation.PopToRootAsync();

    /// <summary>
    /// Same as NavigateToRoot: both pop the current stack only.
    /// </summary>
    public Task NavigateToStackRoot() => Navigation.PopToRootAsync();

    static bool IsPageOf(Page page, object pageKey)
    {
        var name = KeyName(pageKey);
        // A page matches by its BindingContext's type name, or by being exactly the mapped page
        // type. So any tab host matches every view model key mapped to it, whichever tab it is
        // showing.
        return page.BindingContext?.GetType().Name == name || (PageMap.TryGetValue(name, out var type) && page.GetType() == type);
    }
}
