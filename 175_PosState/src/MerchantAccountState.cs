/*
 * Keeps a transaction counter for each merchant terminal number. Every method first maps the
 * caller's terminal id to that terminal's Number, so unknown ids all share key 0.
 * GetNextTransactionNumber increments and stores the count, starting at 1. EnsureTransactionNumber
 * only ever raises the stored value. The map is written as a count followed by Int32 and Int16
 * pairs.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Clients;

namespace Pos.State
{
	public class MerchantAccountState : ISerialize
	{
		private Dictionary<int, short> _terminalTransactionNumbers = new Dictionary<int, short>();

		public void EnsureTransactionNumber(int terminalId, short transactionNumber, Dictionary<int, Clients.Terminal> terminals)
		{
			// Stores the given number only if it exceeds the recorded one, so replaying older
			// numbers leaves the counter unchanged.
			terminalId = GetMerchantTerminalId(terminalId, terminals);

			short maxTransactionNumber;

			if (_terminalTransactionNumbers.TryGetValue(terminalId, out maxTransactionNumber))
			{
				if (maxTransactionNumber < transactionNumber)
				{
					_terminalTransactionNumbers[terminalId] = transactionNumber;
				}
			}
			else
			{
				_terminalTransactionNumbers.Add(terminalId, transactionNumber);
			}
		}

		internal short GetCurrentTransactionNumber(int terminalId, Dictionary<int, Clients.Terminal> terminals)
		{
			terminalId = GetMerchantTerminalId(terminalId, terminals);

			short transactionNumber;

			if (!_terminalTransactionNumbers.TryGetValue(terminalId, out transactionNumber))
			{
				// A terminal with no record reports 0, meaning no transaction yet.
				transactionNumber = 0;
			}

			return transactionNumber;
		}

		private static int GetMerchantTerminalId(int actualTerminalId, Dictionary<int, Clients.Terminal> terminals)
		{
			Clients.Terminal miniClientTerminal = terminals.GetById(actualTerminalId);

			if (miniClientTerminal == null)
				return 0;

			return miniClientTerminal.Number;
		}

		internal short GetNextTransactionNumber(int terminalId, Dictionary<int, Clients.Terminal> terminals)
		{
			terminalId = GetMerchantTerminalId(terminalId, terminals);

			short transactionNumber;

			if (_terminalTransactionNumbers.TryGetValue(terminalId, out transactionNumber))
			{
				// The counter is a short, so incrementing past 32767 wraps to -32768 in the
				// default unchecked context.
				_terminalTransactionNumbers[terminalId] = ++transactionNumber;
			}
			else
			{
				transactionNumber = 1;

				_terminalTransactionNumbers.Add(terminalId, transactionNumber);
			}

			return transactionNumber;
		}

		void ISerialize.Read(IReader reader)
		{
			// Replaces the whole map, reading the pairs in the order Write emits them.
			int count = reader.ReadInt32();
			_terminalTransactionNumbers = new Dictionary<int, short>(count);
			for (int i = 0; i < count; i++)
			{
				int key = reader.ReadInt32();
				short value = reader.ReadInt16();
				_terminalTransactionNumbers.Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(_terminalTransactionNumbers.Count);
			foreach (var transactionNumber in _terminalTransactionNumbers)
			{
				int key = transactionNumber.Key;
				writer.WriteInt32(key);
				short value = transactionNumber.Value;
				writer.WriteInt16(value);
			}
		}
	}
}
