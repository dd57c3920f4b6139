// Stand-in for Android's main looper: the one UI thread of the stand-in phone, with its SynchronizationContext.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android.App
{
    /// <summary>
    /// One loop thread that runs posted work in order; RunOnUiThread, Device.BeginInvokeOnMainThread
    /// and awaits on the main thread all end up here.
    /// </summary>
    public sealed class MainLoop : SynchronizationContext
    {
        #region Fields

        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        #endregion

        #region Constructors

        internal MainLoop()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        #endregion

        #region Properties

        /// <summary>
        /// True on the loop thread itself.
        /// </summary>
        public bool IsCurrent => Thread.CurrentThread == _thread;

        public bool IsRunning => !_queue.IsAddingCompleted;

        #endregion

        #region Events

        /// <summary>
        /// Raised on the loop after every work item (the platform syncs page lifecycles here).
        /// </summary>
        public event Action ItemDone;

        #endregion

        #region Methods

        public override void Post(SendOrPostCallback d, object state)
        {
            try
            {
                _queue.Add(() => d(state));
            }
            catch (InvalidOperationException)
            {
                // The loop has quit: like a dead Looper, the message is dropped.
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Invoke(() => d(state));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        public void Post(Action action)
        {
            Post(_ => action(), null);
        }

        /// <summary>
        /// Runs the action on the loop and waits for it; exceptions are thrown to the caller.
        /// </summary>
        public void Invoke(Action action)
        {
            Invoke<object>(() => { action(); return null; });
        }

        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
            {
                return func();
            }

            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        result = func();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                });
                if (!done.Wait(30000))
                {
                    throw new TimeoutException("The main thread did not answer within 30000 ms.");
                }
            }

            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return result;
        }

        /// <summary>
        /// Stops taking work, lets the queued work run and waits for the thread to end.
        /// </summary>
        internal void Quit()
        {
            _queue.CompleteAdding();
            if (!IsCurrent)
            {
                _thread.Join(10000);
            }
        }

        private void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                    ItemDone?.Invoke();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("FATAL EXCEPTION: main\n" + e);
                }
            }
        }

        #endregion
    }
}
