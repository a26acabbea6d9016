/*
 * Holds a user's id, username and names, settable only through the constructors or
 * deserialization. The binary form is written in a fixed field order. The display name is
 * delegated to UserHelper.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.Global.Security
{
	[Serializable]
	public class UserInfo : ISerialize
	{
		[SerializeNull] private string _firstName;
		private Guid _id;
		[SerializeNull] private string _lastName;
		[SerializeNull] private string _username;

		public string FirstName => _firstName;
		public Guid Id => _id;
		public string LastName => _lastName;
		public string Username => _username;

		public UserInfo()
		{
		}

		/// <summary>
		/// Json.NET builds instances through this constructor, matching its parameter names to JSON
		/// property names.
		/// </summary>
		[JsonConstructor]
		public UserInfo(Guid id, string username, string firstName, string lastName)
		{
			_id = id;
			_username = username;
			_firstName = firstName;
			_lastName = lastName;
		}

		public string GetDisplayName()
		{
			return UserHelper.GetDisplayName(_username, _firstName, _lastName);
		}

		/// <summary>
		/// The order is first name, id, last name, username, not declaration order. Write must keep
		/// the same sequence.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			_firstName = reader.ReadStringNull();
			_id = reader.ReadGuid();
			_lastName = reader.ReadStringNull();
			_username = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(_firstName);
			writer.WriteGuid(_id);
			writer.WriteStringNull(_lastName);
			writer.WriteStringNull(_username);
		}
	}
}
