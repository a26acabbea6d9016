/*
 * Wraps one fingerprint data object as a reply, serialized with the Null variants of ReadObject
 * and WriteObject, which must stay paired.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Data;

namespace Pos.InStoreClientService.Message
{
	public class GetEmployeeFingerprintReply : ISerialize
	{
		public Pos.Synchronization.Fingerprint.FingerprintData FingerprintData { get; set; }

		public GetEmployeeFingerprintReply()
		{
		}

        [Newtonsoft.Json.JsonConstructor]
		public GetEmployeeFingerprintReply(Pos.Synchronization.Fingerprint.FingerprintData fingerprintData)
		{
			this.FingerprintData = fingerprintData;
		}

		/// <summary>
		/// Explicit interface implementation, so Read is callable only through an ISerialize
		/// reference.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			this.FingerprintData = reader.ReadObjectNull<Pos.Synchronization.Fingerprint.FingerprintData>();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteObjectNull(this.FingerprintData);
		}
	}
}
