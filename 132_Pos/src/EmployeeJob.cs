/*
 * Holds one employee job assignment as four values and serializes them in binary and XML form. The
 * binary pair writes Id, JobId, SecurityLevelId and PayRate in that order and reads them back in
 * the same order.
 */
using System;
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class EmployeeJob : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		#region Properties

		#region Id

		public Int32 Id
		{
			get; set;
		}

		#endregion
		#region JobId

		public Int32 JobId
		{
			get; set;
		}

		#endregion
		#region SecurityLevelId

		public Int32 SecurityLevelId
		{
			get; set;
		}

		#endregion
		#region PayRate

		[XmlSerializeDefault("0")]
		public decimal PayRate
		{
			get; set;
		}

		#endregion

		#endregion

		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
            Id = reader.ReadInt32();
            JobId = reader.ReadInt32();
            SecurityLevelId = reader.ReadInt32();
            PayRate = reader.ReadDecimal();
        }

		/// <summary>
		/// Any field change must be made here and in the binary Read at the same position.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
            writer.WriteInt32(Id);
            writer.WriteInt32(JobId);
            writer.WriteInt32(SecurityLevelId);
            writer.WriteDecimal(PayRate);
        }

        /// <summary>
        /// Missing integer elements keep their current values, while a missing PayRate becomes
        /// zero, matching the zero default used when writing.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32(nameof(Id), Id);
            JobId = reader.ReadInt32(nameof(JobId), JobId);
            SecurityLevelId = reader.ReadInt32(nameof(SecurityLevelId), SecurityLevelId);
            PayRate = reader.ReadDecimal(nameof(PayRate), Decimal.Zero);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32(nameof(Id), Id);
            writer.WriteInt32(nameof(JobId), JobId);
            writer.WriteInt32(nameof(SecurityLevelId), SecurityLevelId);
            writer.WriteDecimal(nameof(PayRate), PayRate, 0.0m);
        }

        #endregion
    }
}
