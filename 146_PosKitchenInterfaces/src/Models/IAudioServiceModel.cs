/*
 * Extends IAudioNotificationModel with one method that turns a kitchen queue order update
 * notification into a list of audio models.
 */
using Pos.State.EventArguments;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;
using System.Collections.Generic;

namespace Pos.Kitchen.Interfaces.Models;

public interface IAudioServiceModel : IAudioNotificationModel
{
    #region Methods
    List<IAudioModel> GetPlayList(KitchenQueueOrderUpdatedEventArgs notification);
    #endregion
}
