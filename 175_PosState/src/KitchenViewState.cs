/*
 * Holds a kitchen view's queue assignment, with an optional rerouted queue that takes precedence,
 * and can copy itself or round-trip through ISerialize.
 */
namespace Pos.State
{
    using System.Diagnostics.CodeAnalysis;

    using Syrator;
    using Syrator.Foundation;

    public class KitchenViewState : IKitchenViewState, ISerialize
    {
        #region Public Properties

        public int KitchenViewId { get; private set; }

        /// <summary>
        /// The value to indicate if the KitchenView queue ids need to be persisted at end of day
        /// </summary>
        public bool PersistAtEndOfDay { get; set; }

        public int QueueId { get; private set; }

        public int QueueIdRerouted { get; set; }

        /// <summary>
        /// A rerouted id counts only when positive: QueueId 3 with QueueIdRerouted 7 gives 7, and
        /// with QueueIdRerouted 0 gives 3.
        /// </summary>
        public int QueueIdInEffect => this.QueueIdRerouted > 0 ? this.QueueIdRerouted : this.QueueId;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Leaves every field at zero or false until Read or the KitchenView constructor fills it.
        /// </summary>
        public KitchenViewState()
        {
        }

        public KitchenViewState(KitchenView kitchenView)
            : this()
        {
            this.KitchenViewId = kitchenView.Id;
            this.QueueId = kitchenView.QueueId;
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Copies all four stored values, so a clone keeps any active reroute and the end-of-day
        /// flag.
        /// </summary>
        public KitchenViewState Clone()
        {
            return new KitchenViewState { KitchenViewId = this.KitchenViewId, PersistAtEndOfDay = this.PersistAtEndOfDay, QueueId = this.QueueId, QueueIdRerouted = this.QueueIdRerouted };
        }

        #endregion

        #region Serialization and Deserialization

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2236:CallBaseClassMethodsOnISerializableTypes",
            Justification = CodeReviewConsts.ManualImplementation)]
        void ISerialize.Read(IReader reader)
        {
            // Fields are read in the same order Write emits them: view id, end-of-day flag, queue
            // id, rerouted queue id. Changing either side alone corrupts stored state.
            this.KitchenViewId = reader.ReadInt32();
            this.PersistAtEndOfDay = reader.ReadBoolean();
            this.QueueId = reader.ReadInt32();
            this.QueueIdRerouted = reader.ReadInt32();
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2236:CallBaseClassMethodsOnISerializableTypes",
            Justification = CodeReviewConsts.ManualImplementation)]
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.KitchenViewId);
            writer.WriteBoolean(this.PersistAtEndOfDay);
            writer.WriteInt32(this.QueueId);
            writer.WriteInt32(this.QueueIdRerouted);
        }
        #endregion
    }
}
