using System.Collections.Generic;
using Pos.Windows.Utilities;

namespace Pos.Windows.ViewModels.OrderConfirmationDisplay
{
    /// <summary>
    /// Releases an order confirmation display from the terminal that claims it, through the client.
    /// </summary>
    public class ReleaseOrderConfirmationDisplayTerminalModel
    {
        private readonly IClientInterface _client;

        public ReleaseOrderConfirmationDisplayTerminalModel(IClientInterface client)
        {
            _client = client;
        }

        public void ReleaseOrderConfirmationDisplay(int orderConfirmationDisplayId)
        {
            OrderConfirmationDisplayUtility.ReleaseOcds(_client, new HashSet<int> { orderConfirmationDisplayId });
        }
    }
}
