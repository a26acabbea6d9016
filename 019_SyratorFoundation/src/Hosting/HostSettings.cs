/*
 * Root XML settings for a host: client inactivity options, end points and services, plus
 * surrogates that are set in code only. The Client and list getters create empty defaults on first
 * read, so callers need no null checks.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Syrator.Foundation.Services;

namespace Syrator.Foundation.Hosting
{
	public class HostSettings
	{
		#region Constructors

		public HostSettings()
		{
		}

		#endregion

		#region Methods

		public void ClearHostEndpoints()
		{
			EndPoints?.Clear();
		}

		/// <summary>
		/// Replaces every end point with a single IP end point whose Id is 1. A null services
		/// argument goes through the base setter, so reading Services later gives a new empty list.
		/// </summary>
		public void SetHostEndpoint(string address, int port = 10051,
			string certificate = null, IPEndPointSecurityMode mode = IPEndPointSecurityMode.None,
			List<byte> services = null)
		{
			EndPoints.Clear();
			EndPoints.Add(new HostIPEndPointSettings
			{
				Address = address, Id = 1, Port = port,
				Security = new IPEndPointSecuritySettings
				{
					Certificate = certificate, Mode = mode
				},
				Services = services
			});
		}

		#endregion

		#region Properties

		public HostClientSettings Client
		{
			get { return _client ?? (_client = new HostClientSettings()); }
			set { _client = value; }
		}

		[XmlArrayItem("EndPoint")]
		public List<HostEndPointSettings> EndPoints
		{
			get { return _endPoints ?? (_endPoints = new List<HostEndPointSettings>()); }
			set { _endPoints = value; }
		}

		[XmlArrayItem("Service")]
		public List<ServiceSettings> Services
		{
			get { return _services ?? (_services = new List<ServiceSettings>()); }
			set { _services = value; }
		}

		/// <summary>
		/// XmlIgnore keeps surrogates out of the file. Unlike the lists above, this one stays null
		/// unless it is assigned.
		/// </summary>
		[XmlIgnore]
		public List<Surrogate> Surrogates { get; set; }

		#endregion

		#region Fields

		private HostClientSettings _client;
		private List<HostEndPointSettings> _endPoints;
		private List<ServiceSettings> _services;

		#endregion
	}
}
