using Syrator.Foundation;
using System.Text.Json.Serialization;

namespace Pos.State.Events
{
    /// <summary>
    /// EODBeginEvent
    /// </summary>
    public class EODBeginEvent : EventBase
    {
        #region Constructors

        /// <summary>
        /// EODBeginEvent
        /// </summary>
        public EODBeginEvent() : base(Event.EodBegun, true) { }

        #endregion
    }
}
