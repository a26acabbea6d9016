/*
 * Describes a web-service account: an active flag, email lists, a token, group and location ids, a
 * name, and optional Cognito credentials. The Cognito password is kept as plain text in
 * CognitoPassword. It reaches the binary stream only through EncryptedCognitoPassword, which calls
 * Encryptor on each get and set. Each email list is written as a presence flag, then a count, then
 * its strings, so null and empty lists stay distinct. Read mirrors Write field for field, with the
 * Cognito values last.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Global
{
	[Serializable]
	[XmlSerializeIgnore]
	public class WebServiceAccount : ISerialize
	{
		public bool Active { get; set; }

		/// <summary>
		/// Null is allowed and is preserved through serialization by the presence flag.
		/// </summary>
		public List<string> BccEmailAddresses { get; set; }

		public Guid? CognitoId { get; set; }

		public string CognitoUsername { get; set; }

		public string CognitoPassword { get; set; }

		[SerializeNull]
		public List<string> EmailAddresses { get; set; }

		/// <summary>
		/// Has no storage of its own; every get and set converts through Encryptor.
		/// </summary>
		public byte[] EncryptedCognitoPassword
		{
			// A null or empty password yields null here, so WriteByteArrayNull records no bytes
			// for it.
			get { return !String.IsNullOrEmpty(CognitoPassword) ? Encryptor.Encrypt(CognitoPassword) : null; }
			// A null value sets an empty string rather than null. So a password that was null
			// before Write comes back as String.Empty after Read.
			set { CognitoPassword = value == null ? String.Empty : Encryptor.Decrypt(value); }
		}

		public string ExternalToken { get; set; }		
		public GuidList GroupIds { get; set; }		
		public Guid Id { get; set; }		
		public GuidList LocationIds { get; set; }		
		public string Name { get; set; }

		public WebServiceAccount()
		{
			GroupIds = new GuidList();
			LocationIds = new GuidList();
		}

		void ISerialize.Read(IReader reader)
		{
			Active = reader.ReadBoolean();
			// The flag written by Write tells a null list (false) apart from a present list
			// (true), and a present list may have a count of 0.
			if (reader.ReadBoolean())
			{
				var bccEmailAddressesCount = reader.ReadInt32();
				BccEmailAddresses = new List<string>(bccEmailAddressesCount);
				for (var i = 0; i < bccEmailAddressesCount; ++i)
				{
					var bccEmailAddress = reader.ReadString();
					BccEmailAddresses.Add(bccEmailAddress);
				}
			}
			else
			{
				BccEmailAddresses = null;
			}
			// Same flag, count and strings layout as the BCC list, for the main email addresses.
			if (reader.ReadBoolean())
			{
				var emailAddressesCount = reader.ReadInt32();
				EmailAddresses = new List<string>(emailAddressesCount);
				for (var i = 0; i < emailAddressesCount; ++i)
				{
					var emailAddress = reader.ReadString();
					EmailAddresses.Add(emailAddress);
				}
			}
			else
			{
				EmailAddresses = null;
			}
			ExternalToken = reader.ReadString();
			// Replaces the GuidList instances created in the constructor with those produced by
			// the reader.
			GroupIds = reader.ReadObject<GuidList>();
			Id = reader.ReadGuid();
			LocationIds = reader.ReadObject<GuidList>();
			Name = reader.ReadString();
			// The Cognito fields come last and use null-aware reads.
			CognitoId = reader.ReadGuidNull();
			CognitoUsername = reader.ReadStringNull();
			// Assigning through the property runs the setter, so the stored bytes are decrypted
			// into CognitoPassword.
			EncryptedCognitoPassword = reader.ReadByteArrayNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteBoolean(Active);
			// Writes false only for a null list; an empty list writes true followed by a count of
			// 0.
			if (BccEmailAddresses == null)
			{
				writer.WriteBoolean(false);
			}
			else
			{
				writer.WriteBoolean(true);
				writer.WriteInt32(BccEmailAddresses.Count);
				foreach (var bccEmailAddress in BccEmailAddresses)
				{
					writer.WriteString(bccEmailAddress);
				}
			}
			if (EmailAddresses == null)
			{
				writer.WriteBoolean(false);
			}
			else
			{
				writer.WriteBoolean(true);
				writer.WriteInt32(EmailAddresses.Count);
				foreach (var emailAddress in EmailAddresses)
				{
					writer.WriteString(emailAddress);
				}
			}
			writer.WriteString(ExternalToken);
			writer.WriteObject(GroupIds);
			writer.WriteGuid(Id);
			writer.WriteObject(LocationIds);
			writer.WriteString(Name);
			writer.WriteGuidNull(CognitoId);
			writer.WriteStringNull(CognitoUsername);
			// Reading this property encrypts the current password at write time.
			writer.WriteByteArrayNull(EncryptedCognitoPassword);
		}
	}
}
