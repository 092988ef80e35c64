/*
 * Provides a previous/next month switcher as a reusable content view. Its bindable properties let
 * a parent bind a command for each direction, the period text and whether each direction is
 * visible. Its two handler methods raise OnChange, passing 0 for previous and 1 for next.
 */
using System.Windows.Input;

namespace CYBERIO.Invoice.App;

public partial class ChangeMonthView : ContentView
{
    /// <summary>
    /// Subscribers tell direction apart by the int argument, 0 for previous and 1 for next. The
    /// event is null until someone subscribes.
    /// </summary>
    public event EventHandler<int> OnChange;
    public ICommand NextMonthCommand
    {
        get => (ICommand)GetValue(NextMonthCommandProperty);
        set => SetValue(NextMonthCommandProperty, value);
    }
    /// <summary>
    /// No default value is given, so this command, like the other command and the period text,
    /// stays null until it is set or bound.
    /// </summary>
    public static readonly BindableProperty NextMonthCommandProperty =
              BindableProperty.Create(nameof(NextMonthCommand),
                                      typeof(ICommand),
                                      typeof(ChangeMonthView));

    public ICommand PreMonthCommand
    {
        get => (ICommand)GetValue(PreMonthCommandProperty);
        set => SetValue(PreMonthCommandProperty, value);
    }
    public static readonly BindableProperty PreMonthCommandProperty =
              BindableProperty.Create(nameof(PreMonthCommand),
                                      typeof(ICommand),
                                      typeof(ChangeMonthView));

    public string CurrentPeriod
    {
        get => (string)GetValue(CurrentPeriodProperty);
        set => SetValue(CurrentPeriodProperty, value);
    }
    public static readonly BindableProperty CurrentPeriodProperty =
              BindableProperty.Create(nameof(CurrentPeriod),
                                      typeof(string),
                                      typeof(ChangeMonthView));

    public bool PreIsVisiable
    {
        get => (bool)GetValue(PreIsVisiableProperty);
        set => SetValue(PreIsVisiableProperty, value);
    }
    /// <summary>
    /// Defaults to true, so the previous control counts as visible unless a binding sets false; the
    /// next flag works the same way.
    /// </summary>
    public static readonly BindableProperty PreIsVisiableProperty =
              BindableProperty.Create(nameof(PreIsVisiable),
                                      typeof(bool),
                                      typeof(ChangeMonthView),
                                      defaultValue: true);

    public bool NextIsVisiable
    {
        get => (bool)GetValue(NextIsVisiableProperty);
        set => SetValue(NextIsVisiableProperty, value);
    }
    public static readonly BindableProperty NextIsVisiableProperty =
              BindableProperty.Create(nameof(NextIsVisiable),
                                      typeof(bool),
                                      typeof(ChangeMonthView),
                                      defaultValue: true);

    public ChangeMonthView()
	{
		InitializeComponent();
	}

    private void OnPreMonthClick(object sender, EventArgs e)
    {
        // The null-conditional call skips raising the event when there are no subscribers;
        // otherwise each handler receives this view and 0.
        OnChange?.DynamicInvoke(this, 0);
    }

    private void OnNextMonthClick(object sender, EventArgs e)
    {
        // Passes 1 so subscribers can tell next apart from previous.
        OnChange?.DynamicInvoke(this, 1);
    }
}
