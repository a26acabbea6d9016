namespace Syrator.InStoreFrontendService.Contracts
{
	/// <summary>
	/// Configuration of web proxy. 
	/// </summary>
	public class AwsClientProxyConfiguration
	{
		/// <summary>
		/// Gets or sets hostname or IP address of the web proxy.
		/// </summary>
		public string Host { get; set; }

		/// <summary>
		/// Gets or sets port number of the web proxy.
		/// </summary>
		public int Port { get; set; }

		/// <summary>
		/// Gets or sets user name of the web proxy.
		/// </summary>
		public string Username { get; set; }

		/// <summary>
		/// Gets or sets password of the web proxy.
		/// </summary>
		public string Password { get; set; }
	}
}
