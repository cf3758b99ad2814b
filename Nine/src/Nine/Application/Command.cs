/*
 * Wraps an async delegate as an ICommand with an optional enabled predicate. CanExecuteChanged is
 * raised only when Enabled is read and the predicate's result differs from the cached value.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Nine.Application.Inspection;
using System.Windows.Input;

namespace Nine.Application
{
    public sealed class Command : DisplayMetadata, ICommand
    {
        private readonly Func<Task> _action;
        private readonly Func<bool> _enabled;
        public bool Enabled
        {
            get
            {
                if (_enabled != null)
                {
                    // Flips the cached value and notifies, so listeners get the event during the
                    // same read that changes the answer.
                    if (this._canExecute != _enabled())
                    {
                        this._canExecute = !this._canExecute;
                        var handler = CanExecuteChanged;
						if (handler != null)
							handler(this, EventArgs.Empty);
                    }
                    return this._canExecute;
                }
                // Without a predicate the command is always enabled and the event never fires.
                return true;
            }
        }

        private bool _canExecute = true;

        public event EventHandler CanExecuteChanged;

        public Command(Func<Task> action, Func<bool> enabled = null)
        {
            if (action == null) throw new ArgumentNullException("action");

            _action = action;
            _enabled = enabled;
        }

        public void Execute()
        {
            // The returned task is discarded; callers that need to know when it completes use
            // ExecuteAsync.
            _action();
        }
        

        public Task ExecuteAsync()
        {
            return _action();
        }

        bool ICommand.CanExecute(object parameter)
        {
            return Enabled;
        }

        void ICommand.Execute(object parameter)
        {
            this.ExecuteAsync();
        }
    }
}
