using System;
using System.Reflection;

namespace CYBERIO.Invoice.ViewModel
{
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
            // An invalid parameter makes Execute a no-op rather than throwing a cast error inside
            // the action.
            if (IsValidParameter(parameter))
            {
                base.Execute(parameter);
            }
        }

        private bool IsValidParameter(object o)
        {
            // A non-null value must be a T, so a boxed int passed to a DelayCommand<long> is
            // rejected.
            if (o != null)
            {
                return o is T;
            }

            var t1 = typeof(T);
            // Null is accepted for Nullable<T>, such as int?, and for reference types, but not for
            // plain value types like int.
            if (Nullable.GetUnderlyingType(t1) != null)
            {
                return true;
            }

            return !t1.GetTypeInfo().IsValueType;
        }
    }
}
