/*
 * Holds a temporary AWS access key, secret key and session token with the time they expire.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts
{
	public class AwsCredentials
	{
		public string AccessKey { get; set; }
		public DateTimeOffset ExpirationTime { get; set; }
		public string SecretKey { get; set; }
		public string SessionToken { get; set; }
	}
}
