/*
 * One permission entry in a security level's list, holding a permission id streamed after the
 * keyed base fields. The public parameterless constructor does no work of its own.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A permission granted by a security level.
	/// </summary>
	[DataContract]
	public class SecurityLevelPermission : KeyedSettingsObject
	{
		int _permissionId;

		[DataMember]
		public int PermissionId
		{
			get { return _permissionId; }
			set { SetProperty(ref _permissionId, value); }
		}

		public SecurityLevelPermission()
		{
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
