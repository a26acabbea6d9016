/*
 * Holds a start and end instant, with day shifting, inclusive containment, value equality and two
 * serialization formats. Binary Write puts the nullable end before the start, and Read must take
 * them in that same order. XML Read takes End and Start, then lets From and TO replace them.
 */
using System;

namespace Syrator.Foundation {
	[Serializable]
	public class DateRange: ISerialize, IXmlSerialize, IEquatable<DateRange> {
		[SerializeNull]
		[XmlSerializeDefault("DateTime.MinValue")]
		private DateTime _end;
		[XmlSerializeDefault("DateTime.MinValue")]
		private DateTime _start;

		public DateTime Start {
			get => _start;
			set => _start = value;
		}

		public DateTime End {
			get => _end;
			set => _end = value;
		}

		public DateRange() {
		}

		/// <summary>
		/// Only the start is set here, so End stays DateTime.MinValue until it is assigned.
		/// </summary>
		public DateRange(DateTime date) {
			_start = date;
		}

		public DateRange(DateTime start, DateTime end) {
			_start = start;
			_end = end;
		}

		public DateRange(DateTime start, TimeSpan duration) {
			_start = start;
			// For example, a start of 10:00 plus two hours gives an end of 12:00.
			_end = start.Add(duration);
		}

		public static bool operator ==(DateRange? a, DateRange? b) {
			if (ReferenceEquals(a, b)) {
				return true;
			}

			// Getting here means a is null and b is not, because the reference check already
			// returned true when both are null.
			if ((object?)a == null) {
				return false;
			}

			return a.Equals(b);
		}

		public static bool operator !=(DateRange? a, DateRange? b) => !(a == b);

		public DateRange AddDays(int days) =>
			new DateRange(_start.AddDays(days), _end.AddDays(days));

		public bool Contains(DateTime date) {
			// Both bounds are inclusive, so a date equal to Start or End counts as contained.
			if (date >= Start && date <= End) {
				return true;
			}
			return false;
		}

		public override bool Equals(object? obj) {
			if (!(obj is DateRange dateRange)) {
				return false;
			}

			return Equals(dateRange);
		}

		public bool Equals(DateRange? other) {
			if (other is null) {
				return false;
			}

			return _start == other._start && _end == other._end;
		}

		public override int GetHashCode() => _start.GetHashCode() ^ _end.GetHashCode();

		void ISerialize.Read(IReader reader) {
			// A null end from the reader becomes DateTime.MinValue.
			_end = reader.ReadDateTimeNull() ?? DateTime.MinValue;
			_start = reader.ReadDateTime();
		}

		void ISerialize.Write(IWriter writer) {
			writer.WriteDateTimeNull(_end);
			writer.WriteDateTime(_start);
		}

		void IXmlSerialize.Read(IXmlReader reader) {
			_end = reader.ReadDateTime("End", DateTime.MinValue);
			_start = reader.ReadDateTime("Start", DateTime.MinValue);
			// From and TO replace the values read from Start and End only when they are present
			// and not DateTime.MinValue.
			var start = reader.ReadDateTime("From", DateTime.MinValue);
			if (start != DateTime.MinValue) {
				_start = start;
			}
			var end = reader.ReadDateTime("TO", DateTime.MinValue);
			if (end != DateTime.MinValue) {
				_end = end;
			}
		}
		void IXmlSerialize.Write(IXmlWriter writer) {
			writer.WriteDateTime("End", _end, DateTime.MinValue);
			writer.WriteDateTime("Start", _start, DateTime.MinValue);
		}
	}
}
