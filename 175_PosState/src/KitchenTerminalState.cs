using Syrator.Foundation;
using Pos.Clients;
using System;

namespace Pos.State
{
    /// <summary>
    /// State for the kitchen terminal.
    /// </summary>
    public class KitchenTerminalState : TerminalState
    {
        /// <summary>
        /// The kitchen terminal.
        /// </summary>
        [SerializeIgnore] private KitchenTerminal _kitchenTerminal;

        /// <summary>
        /// Gets or sets the kitchen terminal.
        /// </summary>
        /// <value>
        /// The kitchen terminal.
        /// </value>
        public KitchenTerminal KitchenTerminal { get => _kitchenTerminal; set => _kitchenTerminal = value; }

        /// <summary>The persist at end of date status.</summary>
        [Obsolete]
        public bool PersistAtEndOfDate { get; set; }

        /// <summary>
        /// The reroute queue identifier.
        /// </summary>
        [Obsolete]
        public int RerouteQueueId { get; set; }

        /// <summary>
        /// The use queue identifier.
        /// </summary>
        [Obsolete]
        public int UseQueueId
        {
            get
            {
                // Queue precedence: a nonzero reroute wins, then the terminal's own queue, then
                // the primary view's queue.
                if (RerouteQueueId != 0)
                    return RerouteQueueId;
                // Throws if the terminal was never set, as after the parameterless constructor
                // used for reading.
                if (_kitchenTerminal.QueueId.HasValue)
                    return _kitchenTerminal.QueueId.Value;
                // Throws if PrimaryKitchenView was never assigned through UpdateKitchenViewStates.
                return PrimaryKitchenView.QueueId;
            }
        }

        /// <summary>
        /// Kitchen view assigned to this terminal.
        /// </summary>
        [SerializeIgnore]
        public KitchenView PrimaryKitchenView { get; private set; }

        /// <summary>
        /// Kitchen view assigned to this terminal when more than one is assigned.
        /// </summary>
        [SerializeIgnore]
        public KitchenView SecondaryKitchenView { get; private set; }

        /// <summary>
        /// The primary kitchen view identifier.
        /// </summary>
        /// <value>
        /// The primary kitchen view identifier.
        /// </value>
        public int PrimaryKitchenViewId => _kitchenTerminal.PrimaryKitchenViewId;

        /// <summary>
        /// The secondary kitchen view identifier.
        /// </summary>
        /// <value>
        /// The secondary kitchen view identifier.
        /// </value>
        public int? SecondaryKitchenViewId => _kitchenTerminal.SecondaryKitchenViewId;

        /// <summary>
        /// Gets/sets the terminal's primary kitchen view state.
        /// </summary>
        /// <value>
        /// The primary kitchen view state.
        /// </value>
        public KitchenViewState PrimaryKitchenViewState { get; set; }

        /// <summary>
        /// Gets/sets the terminal's secondary kitchen view state.
        /// </summary>
        /// <value>
        /// The secondary kitchen view state.
        /// </value>
        public KitchenViewState SecondaryKitchenViewState { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenTerminalState"/> class.
        /// </summary>
        /// <param name="kitchenTerminal">The kitchen terminal.</param>
        public KitchenTerminalState(KitchenTerminal kitchenTerminal)
        {
            // View states stay null here until UpdateKitchenViewStates or Read fills them.
            _kitchenTerminal = kitchenTerminal;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenTerminalState"/> class.
        /// </summary>
        /// <param name="kitchenTerminal">The kitchen terminal.</param>
        /// <param name="primary">The primary.</param>
        /// <param name="secondary">The secondary.</param>
        public KitchenTerminalState(KitchenTerminal kitchenTerminal, KitchenView primary, KitchenView secondary)
        {
            _kitchenTerminal = kitchenTerminal;
            UpdateKitchenViewStates(primary, secondary);
        }

        /// <summary>
        /// Updates the kitchen view states.
        /// </summary>
        /// <param name="primary">The primary.</param>
        /// <param name="secondary">The secondary.</param>
        public void UpdateKitchenViewStates(KitchenView primary, KitchenView secondary)
        {
            // Compared by reference; a view state is rebuilt only when a different view object is
            // assigned, so an unchanged view keeps its state.
            if (PrimaryKitchenView != primary)
                PrimaryKitchenViewState = new KitchenViewState(primary);
            // Passing null for a view that was non-null creates a state wrapping null rather than
            // clearing it.
            if (SecondaryKitchenView != secondary)
                SecondaryKitchenViewState = new KitchenViewState(secondary);

            // Assigned after the comparisons so they test against the previous views.
            PrimaryKitchenView = primary;
            SecondaryKitchenView = secondary;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenTerminalState"/> class.
        /// </summary>
        public KitchenTerminalState()
        {
        }

        #region Serialization

        /// <summary>
        /// Read the state object from the socket interface.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IReader reader)
        {
            // Base terminal fields come first on the stream, matching Write.
            base.Read(reader);

            PersistAtEndOfDate = reader.ReadBoolean();
            RerouteQueueId = reader.ReadInt32();
            // Primary state is written without a null marker, so it must be set before Write; the
            // secondary may be null.
            PrimaryKitchenViewState = reader.ReadObject<KitchenViewState>();
            SecondaryKitchenViewState = reader.ReadObjectNull<KitchenViewState>();
        }

        /// <summary>
        /// Write the state object to the socket interface.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(PersistAtEndOfDate);
            writer.WriteInt32(RerouteQueueId);
            writer.WriteObject(PrimaryKitchenViewState);
            writer.WriteObjectNull(SecondaryKitchenViewState);
        }

        #endregion
    }
}
