using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A vehicle type.
	/// </summary>
	[DataContract]
	public class Vehicle : KeyedSettingsObject
	{
		private int _rank;
		private string _type;

		[DataMember]
		public int Rank
		{
			get { return _rank; }
			set { SetProperty(ref _rank, value); }
		}

		[DataMember]
		public string Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_rank = reader.ReadInt32();
			_type = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_rank);
			writer.WriteStringNull(_type);
		}
	}
}
