/*
 * An ordering terminal whose parameterless constructor sets its type to Kiosk.
 */
using System;
using Syrator.Foundation;

namespace Pos.Clients
{
    [Serializable]
    public class KioskTerminal : OrderingTerminal
    {
        #region Construction

        public KioskTerminal()
            : base(TerminalType.Kiosk) { }

        #endregion
    }
}
