using System;
using System.Collections.Generic;
using Syrator.Foundation;

#region Class Definition

namespace Pos.Security.WebService
{
	#region AccessInfo

	/// <summary>
	/// The access information for a user.
	/// </summary>
	[Serializable]
	[XmlSerializeIgnore]
	public class AccessInfo : ISerialize
	{
		#region Properties

		/// <summary>
		/// The account name.
		/// </summary>
		public string AccountName { get { return _accountName; } }

		/// <summary>
		/// The groups this user can access.
		/// </summary>
		public GuidList GroupIds { get { return _groupIds; } }

		/// <summary>
		/// The locations this user can access.
		/// </summary>
		public GuidList LocationIds { get { return _locationIds; } }

		#endregion

		#region Operations

		/// <summary>
		/// Constructs the class.
		/// </summary>
		public AccessInfo()
		{
		}

		/// <summary>
		/// Constructs the class.
		/// </summary>
		public AccessInfo(string accountName, IEnumerable<Guid> groupIds, IEnumerable<Guid> locationIds)
		{
			_accountName = accountName;
			// The lists are copied into new GuidLists, so later changes to the arguments are not
			// seen here.
			_groupIds = new GuidList(groupIds);
			_locationIds = new GuidList(locationIds);
		}

		/// <summary>
		/// The account name is followed by the group list and then the location list; Write must
		/// keep this order.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			_accountName = reader.ReadString();
			_groupIds = reader.ReadObject<GuidList>();
			_locationIds = reader.ReadObject<GuidList>();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(_accountName);
			writer.WriteObject(_groupIds);
			writer.WriteObject(_locationIds);
		}

		#endregion

		#region Member Variables

		private string _accountName;
		private GuidList _groupIds;
		private GuidList _locationIds;

		#endregion
	}

	#endregion
}

#endregion
