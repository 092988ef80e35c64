/*
 * Connects a named event of the attached view to Command by reflection. On attach it looks up the
 * event, builds a delegate of the event's own handler type over OnEvent, and adds it; on detach it
 * removes that same delegate.
 */
using System.Reflection;
using System.Windows.Input;

namespace CYBERIO.Invoice.App;

/// <summary>Runs Command when the attached view raises the event named EventName.</summary>
public class EventToCommandBehavior : BehaviorBase<View>
{
    public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

    public string EventName { get => (string)GetValue(EventNameProperty); set => SetValue(EventNameProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

    EventInfo eventInfo;
    Delegate handler;

    protected override void OnAttachedTo(View bindable)
    {
        base.OnAttachedTo(bindable);
        // EventName must be set before the behaviour is attached; a name the view type lacks
        // throws here.
        eventInfo = bindable.GetType().GetRuntimeEvent(EventName) ?? throw new ArgumentException($"EventToCommandBehavior: no event '{EventName}'");
        // OnEvent's (object, object) signature can bind to any handler type whose parameters are
        // reference types, through delegate contravariance.
        handler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this);
        eventInfo.AddEventHandler(bindable, handler);
    }

    protected override void OnDetachingFrom(View bindable)
    {
        // The null check covers detaching when attaching failed before eventInfo was set.
        eventInfo?.RemoveEventHandler(bindable, handler);
        base.OnDetachingFrom(bindable);
    }

    void OnEvent(object sender, object eventArgs)
    {
        // The event args are dropped; the command gets null both to check and to run.
        if (Command != null && Command.CanExecute(null))
            Command.Execute(null);
    }
}
