/*
 * Wraps an execute delegate and an optional canExecute delegate behind ICommand, calling each
 * through reflection with or without the command parameter. Every DelayCommand checks and sets the
 * one static DelayFlag, so a run of any command blocks all the others for the delay, not just
 * itself. DelayCommand<T> drops parameters of the wrong type before reaching that shared gate.
 */
using System;
using System.Reflection;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// A command that ignores taps within DelayFlag's delay (500 ms) after the last one ran.
    /// </summary>
    public class DelayCommand : ICommand
    {
        private readonly Delegate execute;
        private readonly Delegate canExecute;

        public event EventHandler CanExecuteChanged;

        public DelayCommand(Action<object> execute) : this((Delegate)execute)
        {
        }

        protected DelayCommand(Delegate execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public DelayCommand(Action execute) : this((Delegate)execute)
        {
        }

        public DelayCommand(Action<object> execute, Func<object, bool> canExecute) : this((Delegate)execute, canExecute)
        {
        }

        public DelayCommand(Delegate execute, Delegate canExecute) : this(execute)
        {
            this.canExecute = canExecute;
        }

        public DelayCommand(Action execute, Func<bool> canExecute) : this((Delegate)execute, canExecute)
        {
        }

        public bool CanExecute(object parameter)
        {
            // With no canExecute the command is always enabled; otherwise the delegate's result is
            // cast to bool.
            return canExecute == null || (bool)Invoke(canExecute, parameter);
        }

        public virtual void Execute(object parameter)
        {
            // The lock makes the check and the reset one step, so two near-simultaneous taps
            // cannot both see Flag as true. StartDelay clears Flag before its first await, so it
            // is already false when the lock is released.
            lock (DelayFlag.DelayLockObject)
            {
                if (!DelayFlag.Flag)
                {
                    return;
                }
                DelayFlag.StartDelay();
            }
            Invoke(execute, parameter);
        }

        public void ChangeCanExecute()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private static object Invoke(Delegate d, object parameter)
        {
            // A parameterless Action gets no argument, while an Action<object> gets the command
            // parameter.
            return d.Method.GetParameters().Length == 0 ? d.DynamicInvoke() : d.DynamicInvoke(parameter);
        }
    }

    public class DelayCommand<T> : CYBERIO.Invoice.ViewModel.DelayCommand
    {
        public DelayCommand(Action<T> execute) : base(execute)
        {
        }

        public DelayCommand(Action<T> execute, Func<T, bool> canExecute) : base(execute, canExecute)
        {
        }

        public override void Execute(object parameter)
        {
            if (IsValidParameter(parameter))
            {
                base.Execute(parameter);
            }
        }

        /// <summary>
        /// A null parameter passes only when T accepts null: for int it fails, while for int? or
        /// string it passes.
        /// </summary>
        private bool IsValidParameter(object o)
        {
            if (o != null)
            {
                return o is T;
            }

            var t1 = typeof(T);
            if (Nullable.GetUnderlyingType(t1) != null)
            {
                return true;
            }

            return !t1.GetTypeInfo().IsValueType;
        }
    }
}
