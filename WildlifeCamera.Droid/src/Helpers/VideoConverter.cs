/*
 * Runs the native video conversion on a worker thread, one conversion at a time across all
 * instances, and raises Progress and Message events on the UI thread from the native callbacks.
 * The running call's cancellation token is stored on the instance so that the status callback can
 * report it back to the native code.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Java.IO;
using WildlifeCamera.Interfaces.Native;
using WildlifeCamera.Models;

namespace WildlifeCamera.Droid.Helpers
{
    public class VideoConverter : IVideoConverter
    {
        #region Fields

        /// <summary>
        /// The semaphore is static, so conversions from separate instances also wait for each
        /// other.
        /// </summary>
        private static SemaphoreSlim _sync;
        private CancellationToken _currentCancellation;

        #endregion



        #region Constructors

        static VideoConverter()
        {
            _sync = new SemaphoreSlim(1);
        }

        public VideoConverter()
        {
        }

        #endregion



        #region IVideoConverter

        public event EventHandler<VideoConverterProgressEventArgs> Progress;
        public event EventHandler<VideoConverterMessageEventArgs> Message;

        #endregion



        #region Methods

        public Task ConvertAsync(string sourcePath, string destinationPath, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(sourcePath))
            {
                throw new ArgumentNullException(nameof(sourcePath));
            }

            if (string.IsNullOrEmpty(destinationPath))
            {
                throw new ArgumentNullException(nameof(destinationPath));
            }

            return Task.Run(() =>
            {
                // The wait sits outside the try. If cancellation ends the wait, nothing was
                // acquired and nothing is released.
                _sync.Wait(cancellationToken);

                try
                {
                    _currentCancellation = cancellationToken;

                    if (!VideoConverterNative.SuConverterRun(sourcePath, destinationPath, StatusDelegate, MessageDelegate))
                    {
                        throw new InvalidOperationException();
                    }

                    // A run that finished but was cancelled meanwhile ends as
                    // OperationCanceledException rather than as success.
                    _currentCancellation.ThrowIfCancellationRequested();
                }
                catch (Exception)
                {
                    // Every failure releases the slot before rethrowing, so a failed conversion
                    // does not block later ones.
                    _sync.Release();

                    throw;
                }

                _sync.Release();
            });
        }

        #endregion



        #region Callbacks

        private bool StatusDelegate(VideoConverterState state, float percent)
        {
            MainActivity.Instance.RunOnUiThread(() =>
            {
                if (state == VideoConverterState.Running && Progress != null)
                {
                    Progress.Invoke(this, new VideoConverterProgressEventArgs(percent));
                }
            });

            // Returns false once cancellation is requested; the return value goes back to the
            // native converter.
            return !_currentCancellation.IsCancellationRequested;
        }

        private void MessageDelegate(string message)
        {
            MainActivity.Instance.RunOnUiThread(() =>
            {
                Message?.Invoke(this, new VideoConverterMessageEventArgs(message));
            });
        }

        #endregion
    }
}
