/*
 * Keeps the parties that belong to one lane and hands out order numbers within the lane's minimum
 * to maximum range. GetNextOrderNumber has two modes chosen by CurrentStateVersion: inside one
 * version window it picks the next free number by scanning recent orders, and otherwise it
 * advances a wrapping counter. Only the counter and the party ids are written and read. Parties,
 * Settings and CurrentStateVersion must be supplied after reading, and the numbering methods need
 * Settings set.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Pos.Historical;
using Pos.Interfaces;

namespace Pos.State
{
	[SuppressMessage("Usage", "CCE0001:Class is inherited by 1 classes within the same assembly and should be sealed", Justification = "Reviewed. Suppression is OK here.")]
	public class LaneState : ISerialize
	{
		protected int _nextOrderNumber;
		/// <summary>
		/// How many of the newest orders the scanning mode inspects.
		/// </summary>
		protected int _evaluatingOrderRange;

		public decimal CurrentStateVersion { get; }

		/// <summary>
		/// @deprecated
		/// Button 'Order Numbers' value:
		/// Assign Order Number to New Orders Only after Paid - Lane State is not updated anymore on new order (or new party for Quick Service) is created.
		/// Lane State has to be updated and Order Number assigned at Paid state.
		/// </summary>
		[Obsolete]
		public bool UsePaidOrderSequenceForExpo { get; private set; }
		
		[SerializeIgnore]
		public Parties Parties { get; set; }

		public List<long> PartyIds { get; set; }

		[SerializeIgnore]
		internal Lane Settings { get; set; }

		public LaneState()
		{
			PartyIds = new List<long>();
			Parties = new Parties();

			UsePaidOrderSequenceForExpo = false;
		}

		public LaneState(Lane settings, decimal currentStateVersion) : this()
		{
			CurrentStateVersion = currentStateVersion;
			_nextOrderNumber = settings.MinimumOrderNumber;
			// The window is the rounded square root of the range width. For example, minimum 1 and
			// maximum 101 give sqrt(100) = 10. An inverted range gives 0.
			_evaluatingOrderRange = settings.MaximumOrderNumber >= settings.MinimumOrderNumber 
				? (int)Math.Round(Math.Sqrt(settings.MaximumOrderNumber - settings.MinimumOrderNumber))
				: 0;
			this.Settings = settings;
		}

		public void AddParty(Party party)
		{
			if (party == null)
				return;

			// PartyIds keeps each id once, but the party is passed to Parties.Add in both
			// branches.
			if (!PartyIds.Contains(party.Id))
			{
				PartyIds.Add(party.Id);
				this.Parties.Add(party);
			}
			else
			{
				this.Parties.Add(party);
			}
		}

		public Order GetLastOrderForTerminal(int terminalId)
		{
			PartyList parties = GetPartiesByCreatedTime();

			if (parties.Count == 0)
				return null;

			// Parties are walked oldest first, and each yields the last order in its Orders.Values
			// from this terminal. The last non-null result wins, so a newer party's order beats an
			// older one's.
			return parties.Select(p => p.Orders.Values.LastOrDefault(o => o.TerminalId == terminalId)).LastOrDefault(o => o != null);
		}

		public int GetNextOrderNumber()
		{
			// Versions from 3.8170 up to, but not including, 3.8200 use the scan.
			if (CurrentStateVersion >= 3.8170M && CurrentStateVersion < 3.8200M)
			{
				OrderList existingOrders = GetOrdersByCreatedTime();
				if (!existingOrders.Any())
				{
					return this.Settings.MinimumOrderNumber;
				}

				// Only the last _evaluatingOrderRange orders are checked, or all of them when
				// there are fewer.
				IEnumerable<Order> evaluatingOrders = existingOrders.Count <= _evaluatingOrderRange ? existingOrders : existingOrders.Skip(existingOrders.Count - _evaluatingOrderRange);
				_nextOrderNumber = GetValidNextOrderNumber(evaluatingOrders);
				return _nextOrderNumber;
			}
			else
			{
				if (_nextOrderNumber < this.Settings.MinimumOrderNumber)
				{
					_nextOrderNumber = this.Settings.MinimumOrderNumber;
				}

				int orderNumber = _nextOrderNumber;

				// Counter mode returns the current value and then wraps. With minimum 1 and
				// maximum 3 it yields 1, 2, 3, 1, and so on.
				if (_nextOrderNumber + 1 > this.Settings.MaximumOrderNumber)
				{
					_nextOrderNumber = this.Settings.MinimumOrderNumber;
					return orderNumber;
				}

				_nextOrderNumber++;

				return orderNumber;
			}
						
		}

		/// <summary>
		/// Starts one past the highest recent number, wrapping to the minimum, then steps over
		/// numbers already in use. For example, with recent numbers {98, 99, 1} and a maximum of
		/// 99: 100 wraps to 1, 1 is taken, so the result is 2.
		/// </summary>
		private int GetValidNextOrderNumber(IEnumerable<Order> evaluatingOrders)
		{
		   int nextNumber = evaluatingOrders.Max(x => x.Number) + 1;
		   if (nextNumber > this.Settings.MaximumOrderNumber)
		   {
			   nextNumber = this.Settings.MinimumOrderNumber;
		   }
		   
		   while (evaluatingOrders.Any(x => x.Number == nextNumber))
		   {
			   nextNumber += 1;
			   // Reaching the maximum while searching stops the search and falls back to the
			   // minimum, even if that number is taken.
			   if (nextNumber >= this.Settings.MaximumOrderNumber)
			   {
				   nextNumber = this.Settings.MinimumOrderNumber;
				   break;
			   }
		   }
		   
		   return nextNumber;
		}

		public short GetOpenOrderCount()
		{
			return (short)Parties.Where(o => !o.Value.Closed).Count();
		}

		public short GetOpenOrderCount(bool training)
		{
			return (short)Parties.Values.Count(i => !i.Closed && i.Training == training);
		}

		public OrderList GetOrdersByCreatedTime()
		{
			PartyList parties = GetPartiesByCreatedTime();
			OrderList orders = new OrderList();

			foreach (Party party in parties)
			{
				// Takes the first order of each party, so every party must hold at least one order
				// or First throws.
				orders.Add(party.Orders.First().Value);
			}

			return orders;
		}

		public PartyList GetPartiesByCreatedTime()
		{
			return Parties.GetPartiesByCreatedTime();
		}

		public void RemoveParty(Party party)
		{
			if (party == null)
				return;

			PartyIds.Remove(party.Id);
			Parties.Remove(party.Id);
		}

		public void SetNextOrderNumber(int nextOrderNumber)
		{
			// Values above the maximum wrap to the minimum. Values below the minimum are raised on
			// the next counter-mode call.
			_nextOrderNumber = nextOrderNumber > this.Settings.MaximumOrderNumber ? this.Settings.MinimumOrderNumber : nextOrderNumber;
		}

		void ISerialize.Read(IReader reader)
		{
			// The field order must mirror Write: counter, id count, then each id as Int64.
			_nextOrderNumber = reader.ReadInt32();
			int count = reader.ReadInt32();
			PartyIds = new List<long>(count);
			for (int i = 0; i < count; i++)
			{
				long partyId = reader.ReadInt64();
				PartyIds.Add(partyId);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(_nextOrderNumber);
			writer.WriteInt32(PartyIds.Count);
			foreach (long id in PartyIds)
			{
				writer.WriteInt64(id);
			}
		}
	}
}
