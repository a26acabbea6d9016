/*
 * Declares asynchronous playback of an audio file given by its path.
 */
using System.Threading.Tasks;

namespace Pos.Windows.Interfaces.Models
{
    public interface IAudioPlayer
    {
        Task PlayAudioAsync(string path);
    }
}
