using Pos.State;

namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// Defines the methods used to connect a TransBank window to the client layer and POS engine services.
    /// </summary>
    public interface IIntegrationsUIHelper
    {
        /// <summary>
        /// Returns the order number to display
        /// </summary>
        string GetOrderLabel(Order order);
    }
}
