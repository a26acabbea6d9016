/*
 * Base settings type carrying only the external kitchen type selection.
 */
namespace Syrator.Hardware.External.Models
{
    public class ExternalKitchenSettings
    {
        public ExternalKitchenType ExternalKitchenType { get; set; }
    }
}
