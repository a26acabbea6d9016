/*
 * Plays kitchen audio notifications by asking the kitchen state repository for active terminal ids
 * and handing playback to the inherited PlayNotificationsAsync, once per terminal, or once with no
 * terminal when none are active. The same repository instance is also passed to the base class.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Pos.Register.Interfaces.Models;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Models;

namespace Pos.Register.Models
{
    public class AudioServiceModel : AudioNotificationModel, IAudioServiceModel
    {
        private readonly IKitchenStateRepositoryBase _stateRepository;

        public AudioServiceModel(ILogger<IAudioNotificationModel> logger, IKitchenStateRepositoryBase stateRepository, IAudioPlayer audioPlayer)
            : base(logger, stateRepository, audioPlayer)
        {
            _stateRepository = stateRepository;
        }

        public async Task PlayKitchenNotificationsAsync()
        {
            // ToList reads the ids once, so Any and the loop do not enumerate the repository
            // result twice.
            var terminalIds = _stateRepository.GetActiveTerminalIds().ToList();

            if (terminalIds.Any())
            {
                foreach (var terminalId in terminalIds)
                {
                    // Each call is awaited before the next starts, so terminals are played in
                    // sequence.
                    await PlayNotificationsAsync(terminalId);
                }
            }
            else
            {
                await PlayNotificationsAsync();
            }
        }
    }
}
