/*
 * Behavior that keeps an Entry's text at or below MaxLength by trimming it on each text change; a
 * MaxLength of zero or less disables the check.
 */
namespace CYBERIO.Invoice.App;

public class EntryLengthValidatorBehavior : Behavior<Entry>
{
    public int MaxLength
    {
        get { return (int)GetValue(MaxLengthProperty); }
        set { SetValue(MaxLengthProperty, value); }
    }
    public static readonly BindableProperty MaxLengthProperty =
    BindableProperty.Create("MaxLength", typeof(int), typeof(EntryLengthValidatorBehavior), 0, BindingMode.TwoWay);

    protected override void OnAttachedTo(Entry bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.TextChanged += Bindable_TextChanged;
    }

    protected override void OnDetachingFrom(Entry bindable)
    {
        base.OnDetachingFrom(bindable);
        bindable.TextChanged -= Bindable_TextChanged;
    }

    private void Bindable_TextChanged(object sender, TextChangedEventArgs e)
    {
        var sndr = (Entry)sender;
        if (MaxLength > 0 && sndr.Text != null && sndr.Text.Length > MaxLength)
        {
            string entryText = sndr.Text;
            // Drops only the last character: with MaxLength 5, "abcdef" becomes "abcde". Assigning
            // Text raises TextChanged again, so a longer overflow is trimmed one character per
            // event until it fits.
            entryText = entryText.Remove(entryText.Length - 1);
            sndr.Text = entryText;
        }

    }
}
