/*
 * A three-box entry for a short code: each box keeps only its last typed character, stores it in
 * data and moves focus to the next box. When the third box settles, focus returns to the first and
 * the joined characters go to both the OnEntryEnd event and EntryEndCommand. InitAsync clears the
 * boxes and focuses the first after a delay. PressColorLabel only adds a bindable pressed-text
 * colour.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;


namespace CYBERIO.Invoice.App;

public partial class PairNumberView : ContentView
{
    public static readonly BindableProperty TextProperty =
    BindableProperty.Create("Text", typeof(string), typeof(PairNumberView), null, propertyChanged: null);

    public static readonly BindableProperty EntryEndCommandProperty =
    BindableProperty.Create(nameof(EntryEndCommand), typeof(ICommand), typeof(PairNumberView), null, propertyChanged: null);



    public event EventHandler<string> OnEntryEnd;

    public async Task InitAsync()
    {
        EntryNo1.Text = EntryNo2.Text = EntryNo3.Text = string.Empty;
        await Task.Delay(500); // Android 部分有時會有輸入框顯示異常的情況，先在 UI 上做些延遲
       EntryNo1.Focus();
    }

    public ICommand EntryEndCommand
    {
        get => (ICommand)GetValue(EntryEndCommandProperty);
        set => SetValue(EntryEndCommandProperty, value);
    }

    /// <summary>
    /// One slot per box (0 to 2), written only once that box's text has settled to a single
    /// character.
    /// </summary>
    string[] data = new string[3];

    public PairNumberView()
    {
        InitializeComponent();


    }

    private void FirstNo_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Typing into the first box after a full round clears boxes two and three, so a new code
        // starts fresh.
        if (!string.IsNullOrEmpty(data[1]) && !string.IsNullOrEmpty(data[2]))
        {
            EntryNo2.Text = EntryNo3.Text = string.Empty;
            data[1] = string.Empty;
            data[2] = string.Empty;
        }
        // An empty string gives '\0' here, so clearing a box returns early without storing
        // anything.
        var newChar = e.NewTextValue.LastOrDefault().ToString(); // 兼容 Android

        if (newChar == "\0") return;

        // Setting Text re-raises TextChanged. For example, "3" followed by typing "7" gives "37"
        // and is trimmed to "7", and the next pass stores "7" and moves focus.
        if (EntryNo1.Text != newChar)
        {
            EntryNo1.Text = newChar;
        }
        else
        {
            data[0] = e.NewTextValue;

            EntryNo2.Focus();
        }
    }

    private void Second_TextChanged(object sender, TextChangedEventArgs e)
    {
        var newChar = e.NewTextValue.LastOrDefault().ToString(); // 兼容 Android

        if (newChar == "\0") return;
        if (EntryNo2.Text != newChar)
            EntryNo2.Text = newChar;
        else
        {
            data[1] = e.NewTextValue;

            EntryNo3.Focus();
        }
    }

    private void Third_TextChanged(object sender, TextChangedEventArgs e)
    {
        var newChar = e.NewTextValue.LastOrDefault().ToString(); // 兼容 Android

        if (newChar == "\0") return;

        if (EntryNo3.Text != newChar)
            EntryNo3.Text = newChar;
        else
        {
            data[2] = e.NewTextValue;

            EntryNo1.Focus();
            CheckEnd();
        }
    }

    /// <summary>
    /// With data {"1","2","3"}, both receivers get "123".
    /// </summary>
    private void CheckEnd()
    {
        if (!string.IsNullOrEmpty(EntryNo1.Text)
            && !string.IsNullOrEmpty(EntryNo2.Text)
            && !string.IsNullOrEmpty(EntryNo3.Text))
        {
            OnEntryEnd?.DynamicInvoke(this, string.Join(string.Empty, data));
            this.EntryEndCommand?.Execute(string.Join(string.Empty, data));
        }
    }
}

/// <summary>
/// 按下會變色的
/// </summary>
public class PressColorLabel : Label
{

    public static readonly BindableProperty PressTextColorProperty =
   BindableProperty.Create(nameof(PressTextColor), typeof(Color), typeof(PressColorLabel), null, propertyChanged: null);

    public Color PressTextColor
    {
        get => (Color)GetValue(PressTextColorProperty);
        set => SetValue(PressTextColorProperty, value);
    }
}
