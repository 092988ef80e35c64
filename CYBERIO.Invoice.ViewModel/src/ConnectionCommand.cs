using System;
using Unity;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 確認Internet連線的指令
    /// </summary>
    public class ConnectionCommand : CYBERIO.Invoice.ViewModel.DelayCommand
    {
        /// <summary>
        /// The model is held for the command's lifetime and must not be null, since Execute calls
        /// CheckConnection on it without a check.
        /// </summary>
        private BaseViewModel model;

        /// <summary>
        /// 初始化 <see cref="ConnectionCommand"/> 類別的新執行個體
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="execute">The execute.</param>
        public ConnectionCommand(BaseViewModel model, Action<object> execute) : base(execute)
        {
            this.model = model;
        }

        /// <summary>
        /// 初始化 <see cref="ConnectionCommand"/> 類別的新執行個體
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="execute">The execute.</param>
        protected ConnectionCommand(BaseViewModel model, Delegate execute) : base(execute)
        {
            this.model = model;
        }

        /// <summary>
        /// 初始化 <see cref="ConnectionCommand"/> 類別的新執行個體
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="execute">The execute.</param>
        public ConnectionCommand(BaseViewModel model, Action execute) : base(execute)
        {
            this.model = model;
        }

        /// <summary>
        /// 初始化 <see cref="ConnectionCommand"/> 類別的新執行個體
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="execute">The execute.</param>
        /// <param name="canExecute">The can execute.</param>
        public ConnectionCommand(BaseViewModel model, Action<object> execute, Func<object, bool> canExecute) : base(
            execute, canExecute)
        {
            this.model = model;
        }

        /// <summary>
        /// 初始化 <see cref="ConnectionCommand"/> 類別的新執行個體
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="execute">The execute.</param>
        /// <param name="canExecute">The can execute.</param>
        public ConnectionCommand(BaseViewModel model, Delegate execute, Delegate canExecute) : base(
            execute, canExecute)
        {
            this.model = model;
        }

        /// <summary>
        /// 初始化 <see cref="ConnectionCommand"/> 類別的新執行個體
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="execute">The execute.</param>
        /// <param name="canExecute">The can execute.</param>
        public ConnectionCommand(BaseViewModel model, Action execute, Func<bool> canExecute) : base(execute, canExecute)
        {
            this.model = model;
        }

        /// <summary>
        /// 執行指令
        /// </summary>
        /// <param name="parameter">參數</param>
        public override void Execute(object parameter)
        {

            // Execute runs the action only when the connection check passes; when it fails the
            // call is dropped silently and never queued or retried.
            if (model.CheckConnection())
            {
                // The base DelayCommand still applies its own repeated-tap guard, so an online tap
                // can also be skipped there.
                base.Execute(parameter);
            }
        }
    }

    /// <summary>
    /// 確認Internet連線的指令
    /// </summary>
    public class ConnectionCommand<T> : ViewModel.DelayCommand<T>
    {
        /// <summary>
        /// Same lifetime and non-null rule as the non-generic command's model.
        /// </summary>
        private BaseViewModel model;

        /// <summary>
        /// 初始化 <see cref="ConnectionCommand&lt;T&gt;"/> 類別的新執行個體
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="execute">The execute.</param>
        public ConnectionCommand(BaseViewModel model, Action<T> execute) : base(execute)
        {
            this.model = model;
        }

        /// <summary>
        /// 初始化 <see cref="ConnectionCommand&lt;T&gt;"/> 類別的新執行個體
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="execute">The execute.</param>
        /// <param name="canExecute">The can execute.</param>
        public ConnectionCommand(BaseViewModel model, Action<T> execute, Func<T, bool> canExecute) : base(execute,
            canExecute)
        {
            this.model = model;
        }

        /// <summary>
        /// 執行指令
        /// </summary>
        /// <param name="parameter">參數</param>
        public override void Execute(object parameter)
        {
            // Same rule as the non-generic command: offline calls do nothing, and the connection
            // is checked before the parameter type is.
            if (model.CheckConnection())
            {
                // The base generic command then drops a parameter that is not a T before the
                // action runs.
                base.Execute(parameter);
            }
        }
    }
}
