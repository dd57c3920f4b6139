/*
 * Wraps an action as an ICommand that runs at most once per 750 ms window. Execute clears the
 * _canExecute flag, starts a System.Timers.Timer and runs the delegate synchronously. The timer's
 * Elapsed handler then sets the flag again, stops the timer and raises CanExecuteChanged on the
 * main thread. Example: a tap at 0 ms runs the action, a second tap at 300 ms finds the timer
 * enabled and is ignored, and the tick at 750 ms makes the command usable again.
 */
using System;
using System.Threading;
using System.Timers;
using System.Windows.Input;
using Timer = System.Timers.Timer;
using Xamarin.Forms;

namespace WildlifeCamera.Helper
{
    public class ThrottledCommand : ICommand
    {
        private const int Delay = 750;

        private bool _canExecute;
        private readonly Action<object> _executeDelegate;
        private readonly Func<object, bool> _canExecuteDelegate;

        public event EventHandler CanExecuteChanged;

        private SemaphoreSlim _throttleLock = new SemaphoreSlim(1);
        private Timer _throttleTimer;

        public ThrottledCommand(Action execute)
        {
            _canExecute = true;
            _executeDelegate = x => execute();
            _canExecuteDelegate = null;

            _throttleTimer = new Timer(Delay);
            _throttleTimer.Elapsed += Timer_Tick;
            CanExecuteChanged?.Invoke(this, null);
        }

        public ThrottledCommand(Action<object> execute)
        {
            _canExecute = true;
            _executeDelegate = execute;
            _canExecuteDelegate = null;

            _throttleTimer = new Timer(Delay);
            _throttleTimer.Elapsed += Timer_Tick;
            CanExecuteChanged?.Invoke(this, null);
        }

        public ThrottledCommand(Action execute, Func<bool> canExecuteDelegate)
        {
            _canExecute = canExecuteDelegate();
            _executeDelegate = x => execute();
            _canExecuteDelegate = x => canExecuteDelegate();

            _throttleTimer = new Timer(Delay);
            _throttleTimer.Elapsed += Timer_Tick;
            CanExecuteChanged?.Invoke(this, null);
        }

        public ThrottledCommand(Action<object> execute, Func<object, bool> canExecuteDelegate)
        {
            // The initial flag is read once, by calling the predicate with a null parameter.
            _canExecute = canExecuteDelegate(null);
            _executeDelegate = execute;
            _canExecuteDelegate = canExecuteDelegate;

            _throttleTimer = new Timer(Delay);
            _throttleTimer.Elapsed += Timer_Tick;
            CanExecuteChanged?.Invoke(this, null);
        }

        public bool CanExecute(object parameter)
        {
            // Both the throttle flag and the optional predicate must allow execution; the
            // predicate is evaluated with the given parameter on every query.
            return _canExecute && (_canExecuteDelegate == null || _canExecuteDelegate(parameter));
        }

        public void Execute(object parameter)
        {
            // If the lock is successfully acquired
            if (!_throttleTimer.Enabled && _throttleLock.Wait(0))
            {
                // Set the can execute to false so the command can't be executed until the timer is elapsed
                _canExecute = false;

                // Start the throttling timer
                _throttleTimer.Start();

                // The finally frees the lock even if the delegate throws. The exception then skips
                // the CanExecuteChanged raise below, while the running timer still makes the
                // command usable again.
                try
                {
                    // Execute the command
                    _executeDelegate(parameter);
                }
                finally
                {
                    // Release the lock
                    _throttleLock.Release();
                }

                CanExecuteChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. If Execute still holds the lock, the tick is skipped, and
        /// because the timer is not stopped it retries one interval later.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs args)
        {
            // If the lock is successfully acquired
            if (_throttleLock.Wait(0))
            {
                // Set can execute to true so that the command can be executed again
                _canExecute = true;

                // Stop the timer
                _throttleTimer.Stop();

                // Release the lock
                _throttleLock.Release();

                Device.BeginInvokeOnMainThread(() =>
                {
                    CanExecuteChanged?.Invoke(this, null);
                });
            }
        }
    }
}
