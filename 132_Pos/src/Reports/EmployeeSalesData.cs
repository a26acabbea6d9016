/*
 * Carries the per-employee sales report: a list of Employee records, each holding its day parts,
 * its revenue centers and several lists of named amounts or counts. Serialization nests:
 * EmployeeSalesData writes the base report fields, an employee count and each Employee. Each
 * Employee writes its lists as count-prefixed sequences plus its name, and each RevenueCenter
 * writes its own day-part list before its scalar totals. Every Read consumes fields in exactly the
 * order the matching Write emits them, so a change to one must be mirrored in the other. Employee
 * totals and RevenueCenter averages are computed on access, not stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.Reports
{
	public class EmployeeSalesData : ReportData
	{
		#region Data Members

		/// <summary>
		/// This is null after the parameterless constructor until Read runs. Write dereferences it,
		/// so it must be set before writing.
		/// </summary>
		private List<Employee> _employees;

		public List<Employee> Employees
		{
			get { return _employees; }
		}

		#endregion

		#region Operations

		public EmployeeSalesData()
		{
		}

		/// <summary>
		/// Only the employees list is kept, and it is stored by reference, so later changes the
		/// caller makes to that list show up in this report.
		/// </summary>
		public EmployeeSalesData(List<String> revenueCenterNames, List<String> dayPartNames,
		                         List<Employee> employees)
		{
			_employees = employees;
		}

		#endregion

		#region ReportData Members

		/// <summary>
		/// After the base fields, reads an Int32 employee count and then that many Employee
		/// objects, replacing any previous list.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			Int32 employeeCount = reader.ReadInt32();
			_employees = new List<Employee>(employeeCount);
			for (Int32 employeeIndex = 0; employeeIndex < employeeCount; employeeIndex++)
			{
				var employee = reader.ReadObject<Employee>();
				_employees.Add(employee);
			}
		}

		/// <summary>
		/// Writes the employee count before the employees so Read can size its list and know when
		/// to stop.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			// Write number of employees
			writer.WriteInt32(_employees.Count);

			// Write all employees
			foreach (Employee employee in _employees)
			{
				writer.WriteObject(employee);
			}
		}

		#endregion

		#region Helper Classes
		
		/// <summary>
		/// One employee's figures. Every list comes from the constructor or from Read; the
		/// parameterless constructor leaves them null until Read fills them.
		/// </summary>
		public class Employee : ISerialize
		{
			#region Data Members

			private List<DayPart> _dayParts;

			private List<NameAmountPair> _discounts;

			private List<NameAmountPair> _promotions;

			private String _name;

			private List<RevenueCenter> _revenueCenters;

			private List<NameAmountPair> _taxes;

			private List<NameAmountPair> _tenders;

			private List<NameCountPair> _voids;

			public List<DayPart> DayParts
			{
				get { return _dayParts; }
			}

			public List<NameAmountPair> Discounts
			{
				get { return _discounts; }
			}

			public List<NameAmountPair> Promotions
			{
				get { return _promotions; }
			}

			public String Name
			{
				get { return _name; }
			}

			public List<RevenueCenter> RevenueCenters
			{
				get { return _revenueCenters; }
			}

			public List<NameAmountPair> Taxes
			{
				get { return _taxes; }
			}

			public List<NameAmountPair> Tenders
			{
				get { return _tenders; }
			}

			/// <summary>
			/// Summed on each access from the revenue centers' Gross values. For centers with Gross
			/// 100 and 50 this returns 150, and an empty list gives zero.
			/// </summary>
			public Decimal Total
			{
				get { return _revenueCenters.Sum(r => r.Gross); }
			}

			/// <summary>
			/// Works like Total but sums Net. Nothing is cached, so the value always reflects the
			/// current revenue-center list.
			/// </summary>
			public Decimal Net
			{
				get { return _revenueCenters.Sum(r => r.Net); }
			}

			public List<NameCountPair> Voids
			{
				get { return _voids; }
			}

			#endregion

			#region Operations

			public Employee()
			{
			}

			public Employee(String name, List<NameCountPair> voids, List<RevenueCenter> revenueCenters,
			                List<DayPart> dayParts, List<NameAmountPair> taxes, List<NameAmountPair> tenders,
			                List<NameAmountPair> discounts, List<NameAmountPair> promotions)
			{
				_name = name;
				_voids = voids;
				_revenueCenters = revenueCenters;
				_dayParts = dayParts;
				_taxes = taxes;
				_tenders = tenders;
				_discounts = discounts;
				_promotions = promotions;
			}

			#endregion

			#region ISerialize Members

			/// <summary>
			/// Reads eight sections in this order: day parts, discounts, promotions, name, revenue
			/// centers, taxes, tenders, voids. Each list section is an Int32 count followed by that
			/// many objects, and Write emits the same order.
			/// </summary>
			void ISerialize.Read(IReader reader)
			{
				Int32 dayPartCount = reader.ReadInt32();
				_dayParts = new List<DayPart>(dayPartCount);
				for (Int32 dayPartIndex = 0; dayPartIndex < dayPartCount; dayPartIndex++)
				{
					var dayPart = reader.ReadObject<DayPart>();
					_dayParts.Add(dayPart);
				}

				Int32 discountCount = reader.ReadInt32();
				_discounts = new List<NameAmountPair>(discountCount);
				for (Int32 discountIndex = 0; discountIndex < discountCount; discountIndex++)
				{
					var discount = reader.ReadObject<NameAmountPair>();
					_discounts.Add(discount);
				}

				Int32 promotionCount = reader.ReadInt32();
				_promotions = new List<NameAmountPair>(promotionCount);
				for (Int32 promotionIndex = 0; promotionIndex < promotionCount; promotionIndex++)
				{
					var promtion = reader.ReadObject<NameAmountPair>();
					_promotions.Add(promtion);
				}

				// The name sits between promotions and revenue centers in the stream, not first,
				// because that is where Write puts it.
				_name = reader.ReadString();

				Int32 revCenterCount = reader.ReadInt32();
				_revenueCenters = new List<RevenueCenter>(revCenterCount);
				for (Int32 revCenterIndex = 0; revCenterIndex < revCenterCount; revCenterIndex++)
				{
					var revCenter = reader.ReadObject<RevenueCenter>();
					_revenueCenters.Add(revCenter);
				}

				Int32 taxCount = reader.ReadInt32();
				_taxes = new List<NameAmountPair>(taxCount);
				for (Int32 taxIndex = 0; taxIndex < taxCount; taxIndex++)
				{
					var tax = reader.ReadObject<NameAmountPair>();
					_taxes.Add(tax);
				}

				Int32 tenderCount = reader.ReadInt32();
				_tenders = new List<NameAmountPair>(tenderCount);
				for (Int32 tenderIndex = 0; tenderIndex < tenderCount; tenderIndex++)
				{
					var tender = reader.ReadObject<NameAmountPair>();
					_tenders.Add(tender);
				}

				Int32 voidCount = reader.ReadInt32();
				_voids = new List<NameCountPair>(voidCount);
				for (Int32 voidIndex = 0; voidIndex < voidCount; voidIndex++)
				{
					var @void = reader.ReadObject<NameCountPair>();
					_voids.Add(@void);
				}
			}

			/// <summary>
			/// Must emit sections in the same order Read consumes them. Each count is taken from
			/// its list, so every list must be non-null here.
			/// </summary>
			void ISerialize.Write(IWriter writer)
			{
				// Write number of day parts
				writer.WriteInt32(_dayParts.Count);

				// Write all day parts
				foreach (DayPart dayPart in _dayParts)
				{
					writer.WriteObject(dayPart);
				}

				// Write number of discounts
				writer.WriteInt32(_discounts.Count);

				// Write all discounts
				foreach (NameAmountPair discount in _discounts)
				{
					writer.WriteObject(discount);
				}

				// Write number of promotions
				writer.WriteInt32(_promotions.Count);

				// Write all promotions
				foreach (NameAmountPair promotion in _promotions)
				{
					writer.WriteObject(promotion);
				}

				// Write the name
				writer.WriteString(_name);

				// Write number of revenue centers
				writer.WriteInt32(_revenueCenters.Count);

				// Write all revenue centers
				foreach (RevenueCenter revCenter in _revenueCenters)
				{
					writer.WriteObject(revCenter);
				}

				// Write number of taxes
				writer.WriteInt32(_taxes.Count);

				// Write all taxes
				foreach (NameAmountPair tax in _taxes)
				{
					writer.WriteObject(tax);
				}

				// Write number of tenders
				writer.WriteInt32(_tenders.Count);

				// Write all tenders
				foreach (NameAmountPair tender in _tenders)
				{
					writer.WriteObject(tender);
				}

				// Write number of voids
				writer.WriteInt32(_voids.Count);

				// Write all voids
				foreach (NameCountPair @void in _voids)
				{
					writer.WriteObject(@void);
				}
			}

			#endregion
		}

		/// <summary>
		/// Orders and guest count for one named part of the day. Guests is a Decimal, while orders
		/// is an Int32.
		/// </summary>
		public class DayPart : ISerialize
		{
			#region Data Members

			private Decimal _guests;

			private String _name;

			private Int32 _orders;


			public Decimal Guests
			{
				get { return _guests; }
			}

			public String Name
			{
				get { return _name; }
			}

			public Int32 Orders
			{
				get { return _orders; }
			}

			#endregion

			#region Operations

			public DayPart()
			{
			}

			public DayPart(String name, Int32 orders, Decimal guests)
			{
				_name = name;
				_orders = orders;
				_guests = guests;
			}

			#endregion

			#region ISerialize Members

			/// <summary>
			/// The stream order is guests, name, orders, matching Write.
			/// </summary>
			void ISerialize.Read(IReader reader)
			{
				_guests = reader.ReadDecimal();
				_name = reader.ReadString();
				_orders = reader.ReadInt32();
			}

			void ISerialize.Write(IWriter writer)
			{
				writer.WriteDecimal(_guests);
				writer.WriteString(_name);
				writer.WriteInt32(_orders);
			}

			#endregion
		}

		/// <summary>
		/// One revenue center's totals for an employee, plus a list of named amounts per day part.
		/// The averages are derived from the stored totals.
		/// </summary>
		public class RevenueCenter : ISerialize
		{
			#region Data Members

			private List<NameAmountPair> _dayParts;

			private Decimal _discounts;

			private Decimal _promotions;

			private Decimal _guests;

			private Decimal _gross;

			private Decimal _net;

			private String _name;

			private Int32 _orders;


			private Decimal _taxes;

			private Decimal _voids;


			public List<NameAmountPair> DayParts
			{
				get { return _dayParts; }
			}

			public Decimal Discounts
			{
				get { return _discounts; }
			}

			public Decimal Promotions
			{
				get { return _promotions; }
			}

			public Decimal Gross
			{
				get { return _gross; }
			}

			public Decimal Net
			{
				get { return _net; }
			}

			/// <summary>
			/// Adds discounts back to Net before dividing by guests: with Net 90, discounts 10 and
			/// 4 guests, this gives 25. Zero guests returns zero instead of throwing
			/// DivideByZeroException.
			/// </summary>
			public Decimal GuestAverage
			{
				get
				{
					if (_guests == Decimal.Zero)
						return Decimal.Zero;

					return (Net + _discounts)/_guests;
				}
			}

			public Decimal Guests
			{
				get { return _guests; }
			}

			public String Name
			{
				get { return _name; }
			}

			/// <summary>
			/// Uses the same numerator as GuestAverage but divides by the order count: Net 90,
			/// discounts 10 and 5 orders gives 20. Zero orders returns zero.
			/// </summary>
			public Decimal OrderAverage
			{
				get
				{
					if (_orders == 0)
						return Decimal.Zero;

					return (Net + _discounts)/_orders;
				}
			}

			public Int32 Orders
			{
				get { return _orders; }
			}

			public Decimal Taxes
			{
				get { return _taxes; }
			}

			public Decimal Voids
			{
				get { return _voids; }
			}

			#endregion

			#region Operations

			public RevenueCenter()
			{
			}

			/// <summary>
			/// Stores dayParts by reference. The other arguments are value types or strings, so
			/// later changes to the caller's variables do not affect this object.
			/// </summary>
			public RevenueCenter(String name, Decimal gross, Decimal net, Decimal discounts, Decimal promotions,
			                     Decimal voids, Decimal taxes, Int32 orders, Decimal guests, List<NameAmountPair> dayParts)
			{
				_name = name;
				_gross = gross;
				_net = net;
				_discounts = discounts;
				_promotions = promotions;
				_voids = voids;
				_taxes = taxes;
				_orders = orders;
				_guests = guests;
				_dayParts = dayParts;
			}

			#endregion

			#region ISerialize Members

			/// <summary>
			/// The day-part list comes first, as a count and its objects. Then come nine scalars in
			/// the order discounts, promotions, guests, gross, net, name, orders, taxes, voids,
			/// exactly as Write emits them.
			/// </summary>
			void ISerialize.Read(IReader reader)
			{
				Int32 dayPartCount = reader.ReadInt32();
				_dayParts = new List<NameAmountPair>(dayPartCount);
				for (Int32 dayPartIndex = 0; dayPartIndex < dayPartCount; dayPartIndex++)
				{
					var dayPart = reader.ReadObject<NameAmountPair>();
					_dayParts.Add(dayPart);
				}

				_discounts = reader.ReadDecimal();
				_promotions = reader.ReadDecimal();
				_guests = reader.ReadDecimal();
				_gross = reader.ReadDecimal();
				_net = reader.ReadDecimal();
				_name = reader.ReadString();
				_orders = reader.ReadInt32();
				_taxes = reader.ReadDecimal();
				_voids = reader.ReadDecimal();
			}

			/// <summary>
			/// Requires a non-null day-part list. Its count is written first so Read can rebuild
			/// the list before the scalar fields.
			/// </summary>
			void ISerialize.Write(IWriter writer)
			{
				// Write number of day parts
				writer.WriteInt32(_dayParts.Count);

				// Write all day parts
				foreach (NameAmountPair dayPart in _dayParts)
				{
					writer.WriteObject(dayPart);
				}

				// Write the rest
				writer.WriteDecimal(_discounts);
				writer.WriteDecimal(_promotions);
				writer.WriteDecimal(_guests);
				writer.WriteDecimal(_gross);
				writer.WriteDecimal(_net);
				writer.WriteString(_name);
				writer.WriteInt32(_orders);
				writer.WriteDecimal(_taxes);
				writer.WriteDecimal(_voids);
			}

			#endregion
		}

		/// <summary>
		/// A name with a Decimal amount. Amount has a setter, while Name has only a getter and is
		/// fixed by the constructor or by Read.
		/// </summary>
		public class NameAmountPair : ISerialize
		{
			#region Data Members

			private Decimal _amount;

			private String _name;

			public Decimal Amount
			{
				get { return _amount; }
				set { _amount = value; }
			}

			public String Name
			{
				get { return _name; }
			}

			#endregion

			#region Operations

			public NameAmountPair()
			{
			}

			public NameAmountPair(String name, Decimal amount)
			{
				_name = name;
				_amount = amount;
			}

			#endregion

			#region ISerialize Members

			void ISerialize.Read(IReader reader)
			{
				// Amount comes before name in the stream, the reverse of the constructor's
				// parameter order.
				_amount = reader.ReadDecimal();
				_name = reader.ReadString();
			}

			void ISerialize.Write(IWriter writer)
			{
				writer.WriteDecimal(_amount);
				writer.WriteString(_name);
			}

			#endregion
		}

		/// <summary>
		/// A name with an Int32 count, serialized as count then name.
		/// </summary>
		public class NameCountPair : ISerialize
		{
			#region Data Members

			private Int32 _count;

			private String _name;

			/// <summary>
			/// The Int32 field is returned as a Decimal through implicit widening, so every value
			/// converts exactly.
			/// </summary>
			public Decimal Count
			{
				get { return _count; }
			}

			public String Name
			{
				get { return _name; }
			}

			#endregion

			#region Operations

			public NameCountPair()
			{
			}

			public NameCountPair(String name, Int32 count)
			{
				_name = name;
				_count = count;
			}

			#endregion

			#region ISerialize Members

			void ISerialize.Read(IReader reader)
			{
				_count = reader.ReadInt32();
				_name = reader.ReadString();
			}

			void ISerialize.Write(IWriter writer)
			{
				writer.WriteInt32(_count);
				writer.WriteString(_name);
			}

			#endregion
		}

		#endregion
	}
}
