/*
 * Wraps InCommSettings as a nested object in binary and XML form. The constructor creates an empty
 * instance, so a new object never starts with a null InComm.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	[Serializable]
	public class PrepaidItemProcessorSettings : ISerialize, IXmlSerialize
	{
		public InCommSettings InComm { get; set; }
		
		public PrepaidItemProcessorSettings()
		{
			InComm = new InCommSettings();
		}
		
		void ISerialize.Read(IReader reader)
		{
			// Replaces the constructor's instance with the one produced by the reader.
			InComm = reader.ReadObject<InCommSettings>();
		}
		
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteObject(InComm);
		}
		
		void IXmlSerialize.Read(IXmlReader reader)
		{
			InComm = reader.ReadObject(nameof(InComm), InComm);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObject(nameof(InComm), InComm);
		}
	}
}
