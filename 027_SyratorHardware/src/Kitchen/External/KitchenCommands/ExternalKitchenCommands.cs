/*
 * A first-in, first-out queue of kitchen commands, so they come out in the order they were
 * enqueued.
 */
using System.Collections.Generic;
using Hardware.Kitchen.Interfaces.External;

namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    public class ExternalKitchenCommands : Queue<IExternalKitchenCommand>
    {
        public ExternalKitchenCommands() : base()
        {
        }
    }
}
