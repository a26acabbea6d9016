/*
 * Gives scripts query access to one order, held in CurrentOrder, an internal property that this
 * class never sets itself. Each method checks CurrentOrder for null inside ExceptionProtect. When
 * it is null, the method returns a default (0, false, 0.00 or an empty string) and Items returns
 * an empty collection, so scripts can call any member before an order is set. Counts skip entries
 * flagged deleted, and item counts also skip cleared and voided items. Balance and Total are read
 * under the client interface's lock object.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Pos.Windows.Common;
using Pos.State.Ordering;

namespace Pos.Windows.Ordering.Scripting
{
	[ComVisible(true)]
	public class ScriptableOrder : ScriptableObject
	{
		/// <summary>
		/// Internal get and set, so scripts cannot swap the order; it may be null, which every
		/// member checks before reading.
		/// </summary>
		internal Pos.State.Order CurrentOrder { get; set; }

		internal ScriptableOrder(IScriptHost host) : base(host) { }

		public long Id()
		{
			long id = 0;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					id = CurrentOrder.Id;
				}
			});

			return id;
		}
		public ScriptableOrderItems Items()
		{
			// A new OrderItems list is filled from the order's item entries at call time, so
			// entries added to the order later do not appear in the returned collection.
			var items = new Pos.State.Ordering.OrderItems();

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					foreach (var entry in CurrentOrder.Entries.Items)
						items.Add(entry);
				}
			});

			return new ScriptableOrderItems(Host, items);
		}
		public int ItemCount()
		{
			var count = 0;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					// Counts only live items; for example, five items with one cleared and one
					// voided give 3.
					count = CurrentOrder.Entries.Items.Where(oi => oi.Cleared == false && oi.Deleted == false && oi.Voided == false).Count();
				}
			});

			return count;
		}
		public int GiftCardItemCount()
		{
			var count = 0;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					count = CurrentOrder.Entries.GiftCardItems.Where(oi => oi.Deleted == false).Count();
				}
			});

			return count;
		}
		public int EntryCount()
		{
			var entryCount = 0;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					// Walks every entry regardless of kind. Items count by the same rule as
					// ItemCount, gift cards count when not deleted, and any other entry type adds
					// nothing; for example, 3 live items plus 2 gift cards, one of them deleted,
					// give 4.
					foreach (var entry in CurrentOrder.Entries)
					{
						switch (entry.Type)
						{
							case OrderEntryType.Item:
								var orderItem = (OrderItem)entry;

								if (orderItem.Cleared == false && orderItem.Deleted == false && orderItem.Voided == false)
								{
									entryCount++;
								}
								break;

							case OrderEntryType.GiftCardItem:
								var orderGiftCard = (OrderGiftCard)entry;

								if (orderGiftCard.Deleted == false)
								{
									entryCount++;
								}
								break;
						}
					}
				}
			});

			return entryCount;
		}
		public int CreditCardPaymentCount()
		{
			var count = 0;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					// OfType keeps only credit card payments, while PaymentCount below counts
					// every undeleted payment of any type.
					count = CurrentOrder.Payments.OfType<CreditCardPayment>().Where(p => p.Deleted == false).Count();
				}
			});

			return count;
		}
		public int DiscountCount()
		{
			var count = 0;
			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					count = CurrentOrder.Discounts.Where(d => d.Deleted == false).Count();
				}
			});
			return count;
		}
		public int PaymentCount()
		{
			var count = 0;
			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					count = CurrentOrder.Payments.Where(d => d.Deleted == false).Count();
				}
			});
			return count;
		}
		public decimal Balance()
		{
			decimal balance = 0.00M;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					// Holding the shared client lock means the balance is not read part-way
					// through other code that updates the order under the same lock; Total below
					// does the same.
					lock (Pos.Windows.PosWindowsClient.ClientInterface.LockObject)
					{
						balance = CurrentOrder.Balance;
					}
				}
			});

			return balance;
		}
		public decimal Total()
		{
			decimal total = 0.00M;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					lock (Pos.Windows.PosWindowsClient.ClientInterface.LockObject)
					{
						total = CurrentOrder.Total;
					}
				}
			});

			return total;
		}
		public bool Closed()
		{
			bool closed = false;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					closed = CurrentOrder.Closed;
				}
			});

			return closed;
		}
		public int DestinationId()
		{
			var id = 0;
			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					id = CurrentOrder.DestinationId;
				}
			});

			return id;
		}
		public bool IsNew()
		{
			bool isNew = false;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					isNew = CurrentOrder.IsNewOrder;
				}
			});

			return isNew;
		}
		public bool TaxExempt()
		{
			bool isExempt = false;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					isExempt = CurrentOrder.TaxExempt;
				}
			});

			return isExempt;
		}
		public string Name()
		{
			string name = string.Empty;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					name = CurrentOrder.Name;
				}
			});

			return name;
		}
		public bool HasDiscount(int discountId)
		{
			var hasDiscount = false;
			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					// Matches by discount id among undeleted discounts only, so a deleted discount
					// with that id gives false.
					hasDiscount = CurrentOrder.Discounts.Where(d => d.Deleted == false && d.Id == discountId).Any();
				}
			});

			return hasDiscount;
		}
		public bool HasUnsentItems()
		{
			var hasUnsentItems = false;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					hasUnsentItems = CurrentOrder.HasUnsentItems(50.0160M);
				}
			});

			return hasUnsentItems;
		}
		public bool IsFutureOrder()
		{
			bool isFutureOrder = false;
			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					isFutureOrder = CurrentOrder.IsFutureOrder;
				}
			});
			return isFutureOrder;
		}
		public bool Refund()
		{
			bool isRefund = false;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					// Reports only whether the order is marked as a refund.
					isRefund = CurrentOrder.Refund;
				}
			});

			return isRefund;
		}
		public bool IsSent()
		{
			var isSent = false;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					isSent = CurrentOrder.Sent;
				}
			});

			return isSent;
		}
		public bool IsCustomerAssigned()
		{
			var isAssigned = false;

			ExceptionProtect(() =>
			{
				if (CurrentOrder != null)
				{
					isAssigned = CurrentOrder.CustomerAssigned;
				}
			});

			return isAssigned;
		}
	}
}
