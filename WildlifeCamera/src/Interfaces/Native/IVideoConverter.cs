/*
 * Platform contract that converts a video from a source path to a destination path asynchronously.
 * It raises Progress and Message events and accepts an optional cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using WildlifeCamera.Models;

namespace WildlifeCamera.Interfaces.Native
{
    public interface IVideoConverter
    {
        event EventHandler<VideoConverterProgressEventArgs> Progress;
        event EventHandler<VideoConverterMessageEventArgs> Message;
        Task ConvertAsync(string sourcePath, string destinationPath, CancellationToken cancellationToken = default(CancellationToken));
    }
}
