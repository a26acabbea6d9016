using Pos.State.Interfaces;
using Pos.Windows.Interfaces.Models;
using System.Collections.Generic;

namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// Defines the functionality needed when listening for kitchen data.
    /// </summary>
    public interface IKitchenStateRepositoryBase
    {
        /// <summary>
        /// Ids of the kitchen views in use on this terminal.
        /// </summary>
        List<int> ActiveKitchenViewIds { get; }

        /// <summary>
        /// Gets the primary kitchen view. If not defined, the standard kitchen view will be used.
        /// </summary>
        KitchenView PrimaryKitchenView { get; }

        /// <summary>
        /// Gets the secondary kitchen view. If not defined, the alternate kitchen view will be used.
        /// </summary>
        KitchenView SecondaryKitchenView { get; }

        /// <summary>
        /// The terminal the repository serves.
        /// </summary>
        int TerminalId { get; }

        /// <summary>
        /// Gets a list of the terminal ids that have kitchen orders available.
        /// </summary>
        /// <returns></returns>
        List<int> GetActiveTerminalIds();

        /// <summary>
        /// Returns all of the available IKitchenOrders from OrderStaging and any KitchenQueues that are associated with the specified terminalId
        /// </summary>
        /// <returns></returns>
        List<IKitchenOrder> GetAllDisplayedKitchenOrders();

        /// <summary>
        /// Returns all of the available IKitchenOrders from OrderStaging and any KitchenQueues that are associated with the specified terminalId
        /// </summary>
        /// <returns></returns>
        List<IKitchenOrder> GetAllDisplayedKitchenOrdersByTerminal(int terminalId);

        /// <summary>
        /// Returns all of the KitchenQueues from the repository.
        /// </summary>
        /// <returns></returns>
        List<KitchenQueue> GetAllKitchenQueues();

        /// <summary>
        /// Sounds that can be tied to kitchen events.
        /// </summary>
        List<IAudioModel> GetAudioModels();

        /// <summary>
        /// Returns the kitchen queue that is associated with the specified kitchen queue id. If the id provide is 0 null will be returned.
        /// </summary>
        /// <param name="viewId"></param>
        /// <returns></returns>
        KitchenQueue GetKitchenQueueByViewId(int viewId);

        /// <summary>
        /// Returns the kitchen view that is associated with the specified kitchen view id.
        /// </summary>
        /// <param name="viewId"></param>
        /// <returns></returns>
        KitchenView GetKitchenViewById(int viewId);

        /// <summary>
        /// Initializes the repository and populates it with data.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Returns true if the received KitchenQueue's Order collection is empty or if its HasData property is false, other wise returns false.
        /// </summary>
        /// <param name="queue"></param>
        /// <returns></returns>
        bool IsQueueEmpty(KitchenQueue queue);

        /// <summary>
        /// Reloads the properties from the current settings.
        /// </summary>
        void UpdateProperties();
    }
}
