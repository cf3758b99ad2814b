/*
 * Wraps an async action as a named command. Execute starts the action through ExceptionHandler.Try
 * without awaiting it, so failures go to that handler rather than to the caller.
 */
using System;
using System.Threading.Tasks;
using Nine.Service;

namespace TalkToSomeone
{
    public class Command
    {
        readonly Func<Task> _action;
        public string Name { get; set; }

        int _tint;

        public int Tint
        {
            set { _tint = value; }
        }

        public Command(Func<Task> action)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            _action = action;
        }

        public void Execute()
        {
            ExceptionHandler.Try(_action);
        }
    }
}
