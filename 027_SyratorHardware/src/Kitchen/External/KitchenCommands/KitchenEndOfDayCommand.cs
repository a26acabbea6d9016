/*
 * Carries no data; only its type sets it apart from other queued commands.
 */
namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    public class KitchenEndOfDayCommand : ExternalKitchenCommand
    {
        public KitchenEndOfDayCommand() : base()
        {
        }
    }
}
