/*
 * Empty base for the queued kitchen commands; it carries no data itself.
 */
using Hardware.Kitchen.Interfaces.External;

namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    public class ExternalKitchenCommand : IExternalKitchenCommand
    {
        public ExternalKitchenCommand() 
        { 
        }
    }
}
