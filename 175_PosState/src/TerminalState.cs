/*
 * Base state for terminals, registered for serialization together with its kitchen and register
 * subtypes. The explicit interface methods forward to protected virtual Read and Write so that
 * subtypes can add their own fields.
 */
using Syrator.Foundation;

using Pos.State.Terminal;

namespace Pos.State
{
    [SerializeDerived(typeof(KitchenTerminalState))]
    [SerializeDerived(typeof(RegisterTerminalState))]
    public class TerminalState : ISerialize
    {
        public TerminalStatus Status { get; set; }

        public TerminalState()
        {
            // Gives a new instance a status object before any Read replaces it.
            this.Status = new TerminalStatus();
        }

        void ISerialize.Read(IReader reader)
        {
            this.Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            this.Write(writer);
        }

        protected virtual void Read(IReader reader)
        {
            this.Status = reader.ReadObject<TerminalStatus>();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteObject(this.Status);
        }
    }
}
