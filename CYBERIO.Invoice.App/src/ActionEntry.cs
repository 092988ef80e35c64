/*
 * An Entry that turns a search request into its SearchCommand and, when FocusAndLostCommand is
 * set, gives focus up again as soon as it gains it and runs that command instead. SendAction with
 * the Search type raises SearchAction, which the constructor wires to SearchCommand. Each setting
 * is a bindable property, so XAML can bind or style it.
 */
using System.Windows.Input;

namespace CYBERIO.Invoice.App
{
    public class ActionEntry : Entry
    {
        public event EventHandler SearchAction;

        public static readonly BindableProperty ActionTypeProperty = BindableProperty.Create("ActionType", typeof(EntryActionType), typeof(ActionEntry), EntryActionType.Default);
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create("SearchCommand", typeof(ICommand), typeof(ActionEntry));
        public static readonly BindableProperty EnglishAndNumOnlyProperty = BindableProperty.Create("EnglishAndNumOnly", typeof(bool), typeof(ActionEntry), false);
        public static readonly BindableProperty FocusAndLostCommandProperty = BindableProperty.Create("FocusAndLostCommand", typeof(ICommand), typeof(ActionEntry));
        public static readonly BindableProperty UseBorderProperty = BindableProperty.Create("UseBorder", typeof(bool), typeof(ActionEntry), false);

        public ICommand FocusAndLostCommand
        {
            get { return (ICommand)GetValue(FocusAndLostCommandProperty); }
            set { SetValue(FocusAndLostCommandProperty, value); }
        }
        public bool UseBorder
        {
            get { return (bool)GetValue(UseBorderProperty); }
            set { SetValue(UseBorderProperty, value); }
        }
        public bool EnglishAndNumOnly
        {
            get { return (bool)GetValue(EnglishAndNumOnlyProperty); }
            set { SetValue(EnglishAndNumOnlyProperty, value); }
        }
        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(SearchCommandProperty); }
            set { SetValue(SearchCommandProperty, value); }
        }
        
        public EntryActionType ActionType
        {
            get { return (EntryActionType)GetValue(ActionTypeProperty); }
            set { SetValue(ActionTypeProperty, value); }
        }


        public ActionEntry()
        {
            // The command is run only if it exists and CanExecute(null) is true; with neither, a
            // search does nothing.
            this.SearchAction += (sender, e) =>
            {
                if (this.SearchCommand != null && this.SearchCommand.CanExecute(null))
                {
                    this.SearchCommand.Execute(null);
                }
            };

            this.Focused += (sender, e) =>
            {
                if (e.IsFocused)
                {
                    // Dropping focus first makes the entry act like a button: tapping it runs the
                    // command without the entry staying focused. With no command set, focus
                    // behaves normally.
                    if (this.FocusAndLostCommand != null)
                    {
                        this.Unfocus();
                    }
                    
                    this.FocusAndLostCommand?.Execute(null);
                }
            };
        }




        /// <summary>
        /// Only Search leads to an action; Default and every other type are ignored.
        /// </summary>
        public void SendAction(EntryActionType type)
        {
            if (type == EntryActionType.Search)
            {
                // The null check makes raising safe with no subscribers, though the constructor
                // always adds one; the EventArgs argument arrives as null.
                this.SearchAction?.DynamicInvoke(this, null);
            }
        }

    }
}
