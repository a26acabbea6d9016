using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Represents a role within a Pos.Groups.Group
	/// </summary>
	[Serializable]
	[XmlSerializeIgnore]
	public class GroupRole : ISerialize
	{
		/// <summary>
		/// Does the role require multi-factor authentication to log in?
		/// </summary>
		public bool EnableMFA { get; set; }

		/// <summary>
		/// The unique id of the role.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// The name of the role.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The jobs that the user role can pay other jobs for.
		/// </summary>
		public List<int> PayRateJobs { get; set; }

		/// <summary>
		/// The rank of the role within the group.
		/// </summary>
		public short Rank { get; set; }

		/// <summary>
		/// The rights that the role has been granted.
		/// </summary>
		public List<int> Rights { get; set; }

		/// <summary>
		/// Creates a new instance of the role.
		/// </summary>
		public GroupRole()
		{
			Rights = new List<int>();
			PayRateJobs = new List<int>();
		}

		/// <summary>
		/// Creates a new instance of the role.
		/// </summary>
		/// <param name="id">The id of the role.</param>
		/// <param name="name">The name of the role.</param>
		/// <param name="rank">The rank of the role.</param>
		/// <param name="enableMFA">Does the role require multi-factor authentication to log in.</param>
		public GroupRole(int id, string name, short rank, bool enableMFA)
			: this()
		{
			Id = id;
			Name = name;
			Rank = rank;
			EnableMFA = enableMFA;
		}

		#region ISerialize
		/// <summary>
		/// Layout: EnableMFA, Id, Name, PayRateJobs as count plus ints, Rank as Int16, then Rights
		/// as count plus ints. Rank must stay 16-bit on both sides.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			EnableMFA = reader.ReadBoolean();
			Id = reader.ReadInt32();
			Name = reader.ReadString();
			int count = reader.ReadInt32();
			PayRateJobs = new List<int>(count);
			for (var i = 0; i < count; i++)
			{
				var payrateJob = reader.ReadInt32();
				PayRateJobs.Add(payrateJob);
			}
			Rank = reader.ReadInt16();
			int count2 = reader.ReadInt32();
			Rights = new List<int>(count2);
			for (var j = 0; j < count2; j++)
			{
				var right = reader.ReadInt32();
				Rights.Add(right);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteBoolean(EnableMFA);
			writer.WriteInt32(Id);
			writer.WriteString(Name);
			writer.WriteInt32(PayRateJobs.Count);
			foreach (var pr in PayRateJobs)
			{
				writer.WriteInt32(pr);
			}
			writer.WriteInt16(Rank);
			writer.WriteInt32(Rights.Count);
			foreach (var right in Rights)
			{
				writer.WriteInt32(right);
			}
		}
		#endregion
	}
}
