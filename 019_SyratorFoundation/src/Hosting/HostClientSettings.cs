/*
 * Holds the client inactivity options that are read from XML. The constructor sets the same values
 * that the DefaultValue attributes declare, so a new instance and a file that leaves these
 * attributes out agree.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Syrator.Foundation.Hosting
{
	public class HostClientSettings
	{
		#region Constructors
		public HostClientSettings()
		{
			// These values must match the DefaultValue attributes. XmlSerializer does not write an
			// attribute equal to its DefaultValue, so on reading, the value comes from this
			// constructor.
			InactivityDisconnectFactor = 2;
			InactivityCheckInterval = 10000;
		}
		#endregion

		#region Properties

		/// <summary>
		/// The number of Client Heartbeat Intervals to wait before disconnecting a non-responsive Client.
		/// </summary>
		[DefaultValue(2)]
		[XmlAttribute]
		public int InactivityDisconnectFactor { get; set; }

		/// <summary>
		/// The time between Client inactivity checks.
		/// </summary>
		[DefaultValue(10000)]
		[XmlAttribute]
		public int InactivityCheckInterval { get; set; }

		#endregion
	}
}
