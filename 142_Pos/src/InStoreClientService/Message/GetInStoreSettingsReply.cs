namespace Pos.InStoreClientService.Message
{
	/// <summary>
	/// Has no binary Read or Write of its own.
	/// </summary>
	public class GetInStoreSettingsReply
	{
		/// <summary>
		///     This property contains the configured settings
		///     that may be of interest to the InStore Client.
		/// </summary>
		public string Settings { get; set; }	
	}
}
