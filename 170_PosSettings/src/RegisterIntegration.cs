/*
 * Links a register terminal to an integration by id, keeping only that id on top of the keyed base
 * fields in both the data contract and the IReader/IWriter stream.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// An integration a register terminal uses.
	/// </summary>
	[DataContract]
	public class RegisterIntegration : KeyedSettingsObject
	{
		int _integrationId;

		[DataMember]
		public int IntegrationId
		{
			get { return _integrationId; }
			set { SetProperty(ref _integrationId, value); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_integrationId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_integrationId);
		}
	}
}
