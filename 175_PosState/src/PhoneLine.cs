/*
 * Holds the state of one phone line (caller, number, hold flag, event times, owning terminal) and
 * serializes it via ISerialize. Setting Status raises StatusChanged, while Read fills the backing
 * field directly and so raises no event. Read and Write must keep the same field order.
 */
using System;

using Syrator.Foundation;
using Syrator.Hardware;

namespace Pos.State
{
	public class PhoneLine : ISerialize
	{
		public event EventHandler StatusChanged;

		[SerializeNull]
		public string CallerName { get; set; }

		public string FormattedPhoneNumber
		{
			get
			{
				var formattedNumber = PhoneNumber;
				// Numbers whose first character is not a digit, and lengths other than 10 or 7,
				// are returned unchanged. A null or empty number is returned unchanged too.
				if (!string.IsNullOrEmpty(PhoneNumber) && char.IsDigit(PhoneNumber[0]))
				{
					// Format a 10 digit phone number
					if (PhoneNumber.Length == 10)
					{
						// Inserting right to left keeps earlier indexes valid: "5551234567"
						// becomes "555123-4567", then "555) 123-4567", then "(555) 123-4567".
						formattedNumber = formattedNumber.Insert(6, "-");
						formattedNumber = formattedNumber.Insert(3, ") ");
						formattedNumber = formattedNumber.Insert(0, "(");
						return formattedNumber;
					}

					// Format a 7 digit phone number
					if (PhoneNumber.Length == 7)
					{
						// "5551234" becomes "555-1234".
						formattedNumber = formattedNumber.Insert(3, "-");
					}
				}
				return formattedNumber;
			}
		}

		public bool IsHeld { get; set; }

		public DateTime LastAnsweredTime { get; set; }

		public DateTime LastHangupTime { get; set; }

		public DateTime LastHoldTime { get; set; }

		public DateTime LastRingTime { get; set; }

		public int LineNumber { get; set; }

		public int OwnerTerminalId { get; set; }

		[SerializeNull]
		public string PhoneNumber { get; set; }

		public PhoneLineStatusCode Status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				if (StatusChanged != null)
					StatusChanged(this, EventArgs.Empty);
			}
		}

		void ISerialize.Read(IReader reader)
		{
			_status = (PhoneLineStatusCode)reader.ReadInt32();
			CallerName = reader.ReadStringNull();
			IsHeld = reader.ReadBoolean();
			LastAnsweredTime = reader.ReadDateTime();
			LastHangupTime = reader.ReadDateTime();
			LastHoldTime = reader.ReadDateTime();
			LastRingTime = reader.ReadDateTime();
			LineNumber = reader.ReadInt32();
			OwnerTerminalId = reader.ReadInt32();
			PhoneNumber = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			// Order must mirror ISerialize.Read exactly, or every later field is misread.
			writer.WriteInt32((int)_status);
			writer.WriteStringNull(CallerName);
			writer.WriteBoolean(IsHeld);
			writer.WriteDateTime(LastAnsweredTime);
			writer.WriteDateTime(LastHangupTime);
			writer.WriteDateTime(LastHoldTime);
			writer.WriteDateTime(LastRingTime);
			writer.WriteInt32(LineNumber);
			writer.WriteInt32(OwnerTerminalId);
			writer.WriteStringNull(PhoneNumber);
		}

		PhoneLineStatusCode

			_status = PhoneLineStatusCode.None;
	}
}
