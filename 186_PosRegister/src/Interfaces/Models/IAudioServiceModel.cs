/*
 * Audio model that extends the shared notification model with an asynchronous kitchen notification
 * call.
 */
using System.Threading.Tasks;
using Pos.Windows.Interfaces;

namespace Pos.Register.Interfaces.Models
{
    public interface IAudioServiceModel : IAudioNotificationModel
    {
        Task PlayKitchenNotificationsAsync();
    }
}
