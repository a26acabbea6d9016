/*
 * Plays a sound file on a thread-pool thread; the returned task completes only after PlaySync
 * finishes the whole sound.
 */
using System.Media;
using System.Threading.Tasks;
using Pos.Windows.Interfaces.Models;

namespace Pos.Windows.Models
{
    public class AudioPlayer : IAudioPlayer
    {
        public Task PlayAudioAsync(string path)
        {
            return Task.Run(() =>
            {
                using (var player = new SoundPlayer())
                {
                    player.SoundLocation = path;
                    player.PlaySync();
                }
            });
        }
    }
}
