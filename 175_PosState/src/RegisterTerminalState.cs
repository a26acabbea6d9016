/*
 * Extends the terminal state with the identifier of the employee logged in at the register, which
 * may be null.
 */
using Syrator.Foundation;

namespace Pos.State
{
    /// <summary>
    /// A class to hold the data for a register state
    /// </summary>
    public class RegisterTerminalState : TerminalState
    {
        #region Public Properties

        public int? LoggedInEmployeeId { get; set; }

        #endregion

        #region Serialization

        protected override void Read(IReader reader)
        {
            // The base terminal fields come first in both directions, so the nullable employee id
            // is the last value in the stream.
            base.Read(reader);

            LoggedInEmployeeId = reader.ReadInt32Null();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32Null(LoggedInEmployeeId);
        }

        #endregion
    }
}
