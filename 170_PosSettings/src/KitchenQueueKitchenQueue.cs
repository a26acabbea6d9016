/*
 * A keyed entry linking a kitchen queue to another by id, used as an element of
 * KitchenQueue.KitchenQueues. Read and Write carry the base fields and then the id as a 32-bit
 * integer.
 */
using System;
namespace Pos.Settings
{
    using Syrator.Foundation;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    [DataContract()]
    public class KitchenQueueKitchenQueue : KeyedSettingsObject
    {
        /// <summary>
        /// Assigned directly by Read, so loading does not go through SetProperty.
        /// </summary>
        private int _kitchenQueueId;
        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader">Reader to use</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The id follows the base class fields, in the same position Write uses.
            this._kitchenQueueId = reader.ReadInt32();
        }

        /// <summary>
        /// Writes the given object.
        /// </summary>
        /// <param name="writer">Writer to use</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // Written after base.Write so Read finds it right after the base fields.
            writer.WriteInt32(this._kitchenQueueId);
        }

        #region Serializable Fields

        /// <summary>
        /// Kitchen Queue Id
        /// </summary>
        [DataMember()] public int KitchenQueueId
        {
            get
            {
                return this._kitchenQueueId;
            }
            set
            {
                this.SetProperty(ref this._kitchenQueueId, value, "KitchenQueueId");
            }
        }
        #endregion
    }
}
