using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	/// <summary>
	/// Wraps LevelUpSettings as a nested object in both binary and XML form. The constructor
	/// creates an empty instance, so a newly built object never has a null LevelUp.
	/// </summary>
	[Serializable]
	public class ExternalProcessorSettings : ISerialize, IXmlSerialize
	{
		public LevelUpSettings LevelUp { get; set; }

		public ExternalProcessorSettings()
		{
			LevelUp = new LevelUpSettings();
		}

		void ISerialize.Read(IReader reader)
		{
			// The binary read replaces the constructor's instance with the one produced by the
			// reader.
			LevelUp = reader.ReadObject<LevelUpSettings>();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteObject(LevelUp);
		}
		
		void IXmlSerialize.Read(IXmlReader reader)
		{
			LevelUp = reader.ReadObject(nameof(LevelUp), LevelUp);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObject(nameof(LevelUp), LevelUp);
		}
	}
}
