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
        readonly Func<object, bool> canExecute;
        readonly Action<Exception> onException;
        readonly bool allowsMultipleExecutions;
        int executionCount;

        public AsyncCommand(Func<Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null, bool allowsMultipleExecutions = true)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
            this.onException = onException;
            this.allowsMultipleExecutions = allowsMultipleExecutions;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            if (!allowsMultipleExecutions && executionCount > 0)
                return false;
            return canExecute?.Invoke(parameter) ?? true;
        }

        public async void Execute(object parameter)
        {
            executionCount++;
            if (!allowsMultipleExecutions && executionCount == 1)
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            try
            {
                await execute();
            }
            catch (Exception ex) when (onException != null)
            {
                onException(ex);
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
