/*
 * One queue entry, referenced by its id, used both in a group's queue list and in each override's
 * queue list. Its id follows the base keyed fields in Read and Write.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A kitchen queue that a kitchen video group sends to.
	/// </summary>
	[DataContract]
	public class KitchenVideoGroupQueue : KeyedSettingsObject
	{
		int _kitchenQueueId;

		[DataMember]
		public int KitchenQueueId
		{
			get { return _kitchenQueueId; }
			set { SetProperty(ref _kitchenQueueId, value); }
		}

		/// <summary>
		/// Leaves the queue id at 0 until it is set or read.
		/// </summary>
		public KitchenVideoGroupQueue()
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_kitchenQueueId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_kitchenQueueId);
		}
	}
}
