using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	/// <summary>Describes a customer attribute option that was presented before a POS sale.
	/// Serializable.
	/// </summary>
	[System.Serializable]
	public class CustomerAttributeOption : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		#region Properties ............................

		/// <summary>Customer attribute identifier.
		/// <para>References a <see cref="Pos.CustomerAttribute">CustomerAttribute</see>.</para>
		/// </summary>
        public int CustomerAttributeId { get; set; }

		/// <summary>Identifier.
		/// <para>Identifies this option within a <see cref="Pos.CustomerAttribute">CustomerAttribute</see>.</para>
		/// </summary>
        public int Id { get; set; }

		/// <summary>Required indicator.
		/// <para>When true, indicates a value must exist for the
		/// associated <see cref="Pos.CustomerAttribute">CustomerAttribute</see>.</para>
		/// </summary>
        public bool Required { get; set; }
	
		#endregion

        #region isUSBin Memory Methods ......................

        void ISerialize.Read(IReader reader)
        {
            // Binary order is CustomerAttributeId, Id, Required. It must match Write, because the
            // stream holds no field names.
            CustomerAttributeId = reader.ReadInt32();
            Id = reader.ReadInt32();
            Required = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(CustomerAttributeId);
            writer.WriteInt32(Id);
            writer.WriteBoolean(Required);
        }

        #endregion

        #region Xml Methods .................................

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Missing XML elements leave the current values in place, because each current value
            // is passed as the default.
            CustomerAttributeId = reader.ReadInt32("CustomerAttributeId", CustomerAttributeId);
            // Id identifies the option only within its customer attribute. The pair with
            // CustomerAttributeId is what tells options apart.
            Id = reader.ReadInt32("Id", Id);
            Required = reader.ReadBoolean("Required", Required);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("CustomerAttributeId", CustomerAttributeId);
            writer.WriteInt32("Id", Id);
            writer.WriteBoolean("Required", Required);
        }

        #endregion
	}
}
