/*
 * Declares queuing of kitchen queue order updates, downloading of audio files, lookup of audio
 * models and playlists by terminal and destination, and asynchronous playback.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pos.State.EventArguments;
using Pos.Windows.Interfaces.Models;

namespace Pos.Windows.Interfaces
{
    public interface IAudioNotificationModel
    {
        void AddToNotificationQueue(KitchenQueueOrderUpdatedEventArgs notification);
        bool DownloadAudioFiles();
        List<IAudioModel> GetAudioModels();
        List<IAudioModel> GetPlayList(int terminalId, int destinationId);
        Task PlayNotificationsAsync(int terminalId);
        /// <summary>
        /// One overload of playback takes a terminal id and this one takes none.
        /// </summary>
        Task PlayNotificationsAsync();
        void UpdateProperties();
    }
}
