using System;
using System.Linq;
using Syrator.Foundation;

namespace Pos.Security
{
	/// <summary>
	/// Provides helper methods that involve security. Mostly for password validation
	/// </summary>
	public static class SecurityHelper
	{
		/// <summary>
		/// A password must have at least 7 characters; for example "solmeren1234" passes both checks and
		/// "abcdefg" fails only the digit check.
		/// </summary>
		private const int MinimumPasswordLength = 7;

		/// <summary>
		/// Validates that the given password is long enough and contains both alpha and numeric chars
		/// </summary>
		public static bool ValidatePassword(string password, out string exception)
		{
			// The first failing rule sets the message: a null or short password reports the length
			// rule before letters and digits are checked.
			exception = null;
			if (password == null || password.Length < MinimumPasswordLength)
			{
				exception = Resources.UserMessages.PasswordMinimumException;
				return false;
			}
			// char.IsDigit and char.IsLetter accept Unicode digits and letters, not only ASCII.
			if (!password.Any(char.IsDigit) || !password.Any(char.IsLetter))
			{
				exception = Resources.UserMessages.PasswordAlphaNumericException;
				return false;
			}

			return true;
		}
	}

	[Serializable]
	[XmlSerializeIgnore]
	public class UserPasswordResetInfo : ISerialize
	{
		#region Properties

		public string IPAddress => _ipAddress;

		public int TerminalId => _terminalId;

		public string UserName => _userName;

		public int UserSessionId => _userSessionId;

		#endregion

		#region Operations

		public UserPasswordResetInfo()
		{
		}

		public UserPasswordResetInfo(string userName, int terminalId, string ipAddress, int userSessionId)
		{
			_userName = userName;
			_terminalId = terminalId;
			_ipAddress = ipAddress;
			_userSessionId = userSessionId;
		}

		/// <summary>
		/// Fields are read in the order Write emits them; keep the two methods in step. Strings use
		/// the non-null calls, unlike SerializeNull properties.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			_ipAddress = reader.ReadString();
			_terminalId = reader.ReadInt32();
			_userName = reader.ReadString();
			_userSessionId = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(_ipAddress);
			writer.WriteInt32(_terminalId);
			writer.WriteString(_userName);
			writer.WriteInt32(_userSessionId);
		}

		#endregion

		#region Member Variables

		private string _ipAddress;
		private int _terminalId;
		private string _userName;
		private int _userSessionId;

		#endregion
	}
}
