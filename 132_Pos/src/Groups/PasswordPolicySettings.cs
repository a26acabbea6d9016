using System;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Password Policy Settings
	/// </summary>
	[Serializable]
	public class PasswordPolicySettings : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// The minumum number of days that must pass before a password can be changed.
		/// </summary>
		public int MinimumDaysBetweenPasswordChange { get; set; }

		/// <summary>
		/// The number of failed logon attempts before the account is locked.
		/// </summary>
		public int FailedLogonAttemptsBeforeAccountLocked { get; set; }

		/// <summary>
		/// The numbner of minutes that an account is locked after excessive failed logon attempts.
		/// </summary>
		public int LockoutMinutesDueToExcessiveFailures { get; set; }

		/// <summary>
		/// The minimum days required before reusing a password.
		/// </summary>
		public int MinimumDaysBetweenPasswordReused { get; set; }

		/// <summary>
		/// Require passwords to use a mixture of letters and numbesr?
		/// </summary>
		public bool PasswordsRequireNumberAndLetters { get; set; }

		/// <summary>
		/// The minimum password length.
		/// </summary>
		public int MinimumPasswordLength { get; set; }

		/// <summary>
		/// Creates a new instance of the password policy with default settings.
		/// </summary>
		public PasswordPolicySettings()
		{
			// These defaults apply to new objects and act as fallbacks for XML elements that are
			// missing, because XML Read passes the current value as the default.
			MinimumDaysBetweenPasswordChange = 90;
			FailedLogonAttemptsBeforeAccountLocked = 5;
			LockoutMinutesDueToExcessiveFailures = 60;
			MinimumDaysBetweenPasswordReused = 180;
			PasswordsRequireNumberAndLetters = true;
			MinimumPasswordLength = 8;
		}

		#region ISerialize
		/// <summary>
		/// Binary reading has no fallback; every field must be present in this order: five ints and
		/// a bool, the bool in fifth place.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			MinimumDaysBetweenPasswordChange = reader.ReadInt32();
			FailedLogonAttemptsBeforeAccountLocked = reader.ReadInt32();
			LockoutMinutesDueToExcessiveFailures = reader.ReadInt32();
			MinimumDaysBetweenPasswordReused = reader.ReadInt32();
			PasswordsRequireNumberAndLetters = reader.ReadBoolean();
			MinimumPasswordLength = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(MinimumDaysBetweenPasswordChange);
			writer.WriteInt32(FailedLogonAttemptsBeforeAccountLocked);
			writer.WriteInt32(LockoutMinutesDueToExcessiveFailures);
			writer.WriteInt32(MinimumDaysBetweenPasswordReused);
			writer.WriteBoolean(PasswordsRequireNumberAndLetters);
			writer.WriteInt32(MinimumPasswordLength);
		}

		/// <summary>
		/// Each element falls back to the current value, so an older document lacking a field keeps
		/// the constructor default, for example a length of 8.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			MinimumDaysBetweenPasswordChange = reader.ReadInt32(nameof(MinimumDaysBetweenPasswordChange), MinimumDaysBetweenPasswordChange);
			FailedLogonAttemptsBeforeAccountLocked = reader.ReadInt32(nameof(FailedLogonAttemptsBeforeAccountLocked), FailedLogonAttemptsBeforeAccountLocked);
			LockoutMinutesDueToExcessiveFailures = reader.ReadInt32(nameof(LockoutMinutesDueToExcessiveFailures), LockoutMinutesDueToExcessiveFailures);
			MinimumDaysBetweenPasswordReused = reader.ReadInt32(nameof(MinimumDaysBetweenPasswordReused), MinimumDaysBetweenPasswordReused);
			PasswordsRequireNumberAndLetters = reader.ReadBoolean(nameof(PasswordsRequireNumberAndLetters), PasswordsRequireNumberAndLetters);
			MinimumPasswordLength = reader.ReadInt32(nameof(MinimumPasswordLength), MinimumPasswordLength);
		}

		/// <summary>
		/// Element names come from nameof, so renaming a property changes the XML and breaks
		/// reading documents written before the rename.
		/// </summary>
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteInt32(nameof(MinimumDaysBetweenPasswordChange), MinimumDaysBetweenPasswordChange);
			writer.WriteInt32(nameof(FailedLogonAttemptsBeforeAccountLocked), FailedLogonAttemptsBeforeAccountLocked);
			writer.WriteInt32(nameof(LockoutMinutesDueToExcessiveFailures), LockoutMinutesDueToExcessiveFailures);
			writer.WriteInt32(nameof(MinimumDaysBetweenPasswordReused), MinimumDaysBetweenPasswordReused);
			writer.WriteBoolean(nameof(PasswordsRequireNumberAndLetters), PasswordsRequireNumberAndLetters);
			writer.WriteInt32(nameof(MinimumPasswordLength), MinimumPasswordLength);
		}
		#endregion
	}
}
