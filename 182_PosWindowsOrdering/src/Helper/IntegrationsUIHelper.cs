/*
 * Wraps the loyalty service's order label lookup so callers never see its exceptions.
 */
using System;
using Pos.Loyalty.Core;
using Pos.State;
using Pos.Windows.Interfaces;

namespace Pos.Windows.Ordering.Helper
{    
    public class IntegrationsUIHelper : IIntegrationsUIHelper
    {
        private readonly ILoyaltyService _loyaltyService;
        public IntegrationsUIHelper(ILoyaltyService loyaltyService)
        {
            _loyaltyService = loyaltyService;
        }

        public string GetOrderLabel(Order order)
        {
            try
            {
                // A null loyalty service yields null, while any exception yields an empty string.
                return _loyaltyService?.GetOrderLabel(order);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
