/*
 * Builds order ids by OR-ing a prefix (location number from bit 35, days since the offset date
 * from bit 21, terminal number from bit 11) with an 11-bit sequence counter. Initialize must run
 * before ids are drawn, to set the terminal and seed the counter.
 */
namespace Pos.State.Ordering
{
	using Pos.Ordering;
	using System;
	using System.Linq;

	public class OrderIdGenerator
	{
		private static readonly DateTime _offsetDate = OrderIdHelper.OffsetDate;

		private DataSet _dataSet;
		private long _nextId;
		private int _terminalNumber;

		public OrderIdGenerator(DataSet dataSet)
		{
			_dataSet = dataSet;
		}

		public long GetNext()
		{
			var prefix = GetPrefix();

			return prefix | _nextId++;
		}

		public long GetNextWithCheck()
		{
			// 2047 is the largest value the low 11 bits can hold.
			if (_nextId > 0b111_1111_1111)
				throw new InvalidOperationException("Order sequence is exhausted for this terminal and business day.");

			var prefix = GetPrefix();

			return prefix | _nextId++;
		}

		private long GetPrefix()
		{
			var prefix =
				((long)_dataSet.LocationSystemNumber << 35) |
				(((long)(_dataSet.BusinessDate - _offsetDate).TotalDays) << 21) |
				(((long)_terminalNumber) << 11);

			return prefix;
		}

		public void Initialize(int terminalNumber)
		{
			Initialize(terminalNumber, 0);
		}

		public void Initialize(int terminalNumber, long nextId)
		{
			_terminalNumber = terminalNumber;

			// Seeding runs only while the counter is still zero, so a later call changes the
			// terminal but keeps the current count.
			if (_nextId == 0L)
			{
				var prefix = GetPrefix();
				// Orders whose keys carry every prefix bit give their low 11 bits; sequences 5 and
				// 9 seed 10, and no match seeds 1.
				var workingId = _dataSet.Orders
					.Where(i => (i.Key & prefix) == prefix)
					.Select(i => i.Key & 0b111_1111_1111)
					.DefaultIfEmpty()
					.Max() + 1;

				_nextId = Math.Max(workingId, nextId);
			}
		}
	}
}
