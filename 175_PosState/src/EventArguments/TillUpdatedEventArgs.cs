/*
 * Event data naming the petty account whose till changed.
 */
using System;

namespace Pos.State.EventArguments
{
    public class TillUpdatedEventArgs : EventArgs
    {
        public int PettyAccountId { get; set; }
    }
}
