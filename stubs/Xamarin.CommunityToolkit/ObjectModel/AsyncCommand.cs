// Stands in for Xamarin.CommunityToolkit's AsyncCommand: an ICommand that runs a Task and, unless
// multiple executions are allowed, cannot be executed again while the task runs.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public class AsyncCommand : ICommand
    {
        readonly Func<Task> execute;
        readonly bool allowsMultipleExecutions;
        int executionCount;

        /// <summary>
        /// Unlike the toolkit's AsyncCommand, this takes no canExecute predicate or onException
        /// handler, so CanExecute depends only on running executions.
        /// </summary>
        public AsyncCommand(Func<Task> execute, bool allowsMultipleExecutions = true)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.allowsMultipleExecutions = allowsMultipleExecutions;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => allowsMultipleExecutions || executionCount == 0;

        public async void Execute(object parameter)
        {
            executionCount++;
            if (!allowsMultipleExecutions && executionCount == 1)
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            try
            {
                await execute();
            }
            finally
            {
                executionCount--;
                if (!allowsMultipleExecutions && executionCount == 0)
                    CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
