using System;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos.State.Labor 
{
	/// <summary>Container for break information on a shift</summary>
	public class Break : ISerialize, IXmlSerialize
	{
		#region Getters / Setters

		/// <summary>Time the break ends</summary>
		public DateTime EndTime { get; set; }

		/// <summary>This is the "Break #", for tracking purposes</summary>
		public byte Number { get; set; }

		/// <summary>Time the break starts</summary>
		public DateTime StartTime { get; set; }

		/// <summary>ShiftId that the break is associated with</summary>
		public Guid ShiftId { get; set; }

		/// <summary>Is a paid break</summary>
		public bool Paid { get; set; }

		/// <summary>Type of break this is from region currency break type list</summary>
		public int TypeId { get; set; }

		#endregion

		#region Constructors

		/// <summary>Default constructor</summary>
		public Break()
		{}

		/// <summary>Constructor</summary>
		/// <param name="shiftId">ShiftId that the break is associated with</param>
		/// <param name="number">This is the "Break #", for tracking purposes</param>
		/// <param name="startTime">Time the break starts</param>
		/// <param name="typeId">Type of break this is from region currency break type list</param>
		/// <param name="isPaid">Is a paid break</param>
		public Break(Guid shiftId, byte number, DateTime startTime, int typeId, bool isPaid)
		{
			ShiftId = shiftId;
			Number = number;
			StartTime = startTime;
			TypeId = typeId;
			Paid = isPaid;
		}

		/// <summary>Constructor</summary>
		/// <param name="shiftId">ShiftId that the break is associated with</param>
		/// <param name="number">This is the "Break #", for tracking purposes</param>
		/// <param name="startTime">Time the break starts</param>
		/// <param name="endTime">Time the break ends</param>
		/// <param name="typeId">Type of break this is from region currency break type list</param>
		/// <param name="isPaid">Is a paid break</param>
		public Break(Guid shiftId, byte number, DateTime startTime, DateTime endTime, int typeId, bool isPaid)
			: this(shiftId, number, startTime, typeId, isPaid)
		{
			EndTime = endTime;
		}
		#endregion

		#region ISerialize Implementation

		/// <summary>
		/// The binary order is alphabetical by property and matches Write. Reordering breaks data
		/// already saved.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			EndTime = reader.ReadDateTime();
			Number = reader.ReadByte();
			Paid = reader.ReadBoolean();
			ShiftId = reader.ReadGuid();
			StartTime = reader.ReadDateTime();
			TypeId = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDateTime(EndTime);
			writer.WriteByte(Number);
			writer.WriteBoolean(Paid);
			writer.WriteGuid(ShiftId);
			writer.WriteDateTime(StartTime);
			writer.WriteInt32(TypeId);
		}

		#endregion

		#region IXmlSerialize Members

		/// <summary>
		/// Missing elements leave the current values unchanged.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			EndTime = reader.ReadDateTime(nameof(EndTime), EndTime);
			Number = reader.ReadByte(nameof(Number), Number);
			Paid = reader.ReadBoolean(nameof(Paid), Paid);
			ShiftId = reader.ReadGuid(nameof(ShiftId), ShiftId);
			StartTime = reader.ReadDateTime(nameof(StartTime), StartTime);
			TypeId = reader.ReadInt32(nameof(TypeId), TypeId);

			// A TypeId of 0 falls back to the older BreakType enum element, which defaults to
			// Normal. Write never emits BreakType.
			if(TypeId == 0)
			{
				TypeId = (int) reader.ReadEnum(nameof(BreakType), BreakType.Normal);
			}
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteDateTime(nameof(EndTime), EndTime);
			writer.WriteByte(nameof(Number), Number);
			writer.WriteBoolean(nameof(Paid), Paid);
			writer.WriteGuid(nameof(ShiftId), ShiftId);
			writer.WriteDateTime(nameof(StartTime), StartTime);
			writer.WriteInt32(nameof(TypeId), TypeId);
		}
		#endregion

		#region Methods

		/// <summary>Creates a clone of this object</summary>
		/// <returns>A new clone of this object</returns>
		public Break Clone()
		{
			// The copy is deep because it round-trips through binary serialization.
			return BinarySerializer.Clone(this);
		}

		/// <summary>Set the break endtime</summary>
		/// <param name="endTime">Time break ends</param>
		/// <param name="shift">Shift this break belongs to</param>
		public void SetEndTime(DateTime endTime, Shift shift)
		{
			// Set the endTime for the break
			EndTime = endTime;

			// Update the containing shift
			shift.UpdateModifiedTime(endTime);
		}

		#endregion
	}
}
