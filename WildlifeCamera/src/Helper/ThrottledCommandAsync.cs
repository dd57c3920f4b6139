using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace WildlifeCamera.Helper
{
    /// <summary>
    /// There is no time window: a tap is ignored until the task from the previous tap has
    /// completed.
    /// </summary>
    public class ThrottledCommandAsync : ICommand
    {
        private bool _canExecute;
        private readonly Func<Task> _executeDelegate;
        private readonly Func<bool> _canExecuteDelegate;

        public event EventHandler CanExecuteChanged;

        private SemaphoreSlim _throttleLock = new SemaphoreSlim(1);

        public ThrottledCommandAsync(Func<Task> execute)
        {
            _canExecute = true;
            _executeDelegate = execute;
            _canExecuteDelegate = null;

            CanExecuteChanged?.Invoke(this, null);
        }

        public ThrottledCommandAsync(Func<Task> execute, Func<bool> canExecuteDelegate)
        {
            _canExecute = canExecuteDelegate();
            _executeDelegate = execute;
            _canExecuteDelegate = canExecuteDelegate;

            CanExecuteChanged?.Invoke(this, null);
        }

        public bool CanExecute(object parameter)
        {
            // The command parameter is not passed to the predicate.
            return _canExecute && (_canExecuteDelegate == null || _canExecuteDelegate());
        }

        public void Execute(object parameter)
        {
            // If the lock is successfully acquired
            if (_throttleLock.Wait(0))
            {
                // Set the can execute to false so the command can't be executed until the task has completed
                _canExecute = false;

                CanExecuteChanged?.Invoke(this, null);

                // Execute the command
                var task = _executeDelegate();
                // ContinueWith runs on success, fault or cancellation alike, so a failing task
                // still re-enables the command.
                task.ContinueWith(TaskCompleted);
            }
        }

        private void TaskCompleted(Task completedTask)
        {
            // Set can execute to true so that the command can be executed again
            _canExecute = true;
            
            // Release the lock
            _throttleLock.Release();

            // The continuation may run off the main thread, so the event is raised there for bound
            // controls.
            Device.BeginInvokeOnMainThread(() =>
            {
                CanExecuteChanged?.Invoke(this, new EventArgs());
            });
        }
    }
}
