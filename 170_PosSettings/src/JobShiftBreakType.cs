/*
 * Links a job to one shift break type by id, as an element of Job.ShiftBreakTypes. Its stream
 * layout is the KeyedSettingsObject data, which includes Id and IsDeleted, followed by one Int32.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract]
	public class JobShiftBreakType : KeyedSettingsObject
	{
		#region Private fields
		private int _shiftBreakTypeId;
		#endregion Private fields

		#region DataMembers
		[DataMember]
		public int ShiftBreakTypeId
		{
			get { return _shiftBreakTypeId; }
			set { SetProperty(ref _shiftBreakTypeId, value); }
		}
		#endregion DataMembers

		#region Serialization
		/// <summary>
		/// Reads the base first, then the single Int32 that Write appends.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_shiftBreakTypeId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_shiftBreakTypeId);
		}
		#endregion Serialization
	}
}
