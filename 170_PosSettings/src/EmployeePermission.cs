/*
 * Holds one permission id as a keyed entry of Employee.Permissions, streamed as a single Int32
 * after the base class's data in both Read and Write.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract()]
	public class EmployeePermission : KeyedSettingsObject
	{
		private int _permissionId;

    [DataMember]
		public int PermissionId
		{
			get { return _permissionId; }
			set { SetProperty(ref _permissionId, value, nameof(PermissionId)); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_permissionId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32(_permissionId);
		}
	}
}
