/*
 * Base for settings records that carry an integer Id and a soft-delete flag, implementing
 * ISoftDelete and IUniqueKeyInt32. Read and Write add Id and then IsDeleted after the
 * OwnedSettingsObject data, so a subclass such as JobShiftBreakType must call base first and place
 * its own values after these two.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;

// ReSharper disable once CheckNamespace
namespace Pos.Settings
{
	[DataContract]
	public class KeyedSettingsObject : OwnedSettingsObject, ISoftDelete, IUniqueKeyInt32
	{
		#region Private fields
		private int _id;
		private bool _isDeleted;
		#endregion Private fields

		#region DataMembers

		/// <summary>
		/// Id is virtual so a subclass may override it, but Read and Write use _id directly, so an
		/// override does not change what is serialized.
		/// </summary>
		[DataMember]
		public virtual int Id
		{
			get { return _id; }
			set { SetProperty(ref _id, value); }
		}

		[DataMember]
		public bool IsDeleted
		{
			get { return _isDeleted; }
			set { SetProperty(ref _isDeleted, value); }
		}
		#endregion DataMembers

		#region Serialization
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_id = reader.ReadInt32();
			_isDeleted = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_id);
			writer.WriteBoolean(_isDeleted);
		}
		#endregion Serialization
	}
}
