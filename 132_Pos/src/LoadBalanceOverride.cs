/*
 * Describes a load-balancing override that is active for an order when it is not deleted, the
 * order's local time of day falls between StartTime and EndTime (if time selection is on), and its
 * weekday is enabled (if day selection is on). The seven weekday Available properties are views
 * over the single DaysAvailable flag set, so they share state and are serialised only through it.
 * Two keyed dictionaries, one of kitchen displays and one of kitchen views, are carried along, and
 * the whole object moves through a positional binary format and a named XML format.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class LoadBalanceOverride : SettingsObjectBase
	{
		/// <summary>
		/// Each weekday property reads and toggles one bit of DaysAvailable. For example, with
		/// Monday and Friday set, setting AvailableFriday to false clears only the Friday bit and
		/// leaves Monday. The setter does nothing when the bit already matches.
		/// </summary>
		public bool AvailableFriday
		{
			get { return (DaysAvailable & Days.Friday) == Days.Friday; }
			set
			{
				if (AvailableFriday != value)
				{
					if (value)
					{
						DaysAvailable |= Days.Friday;
					}
					else
					{
						DaysAvailable &= ~Days.Friday;
					}
				}
			}
		}

		public bool AvailableMonday
		{
			get { return (DaysAvailable & Days.Monday) == Days.Monday; }
			set
			{
				if (AvailableMonday != value)
				{
					if (value)
					{
						DaysAvailable |= Days.Monday;
					}
					else
					{
						DaysAvailable &= ~Days.Monday;
					}
				}
			}
		}

		public bool AvailableSaturday
		{
			get { return (DaysAvailable & Days.Saturday) == Days.Saturday; }
			set
			{
				if (AvailableSaturday != value)
				{
					if (value)
					{
						DaysAvailable |= Days.Saturday;
					}
					else
					{
						DaysAvailable &= ~Days.Saturday;
					}
				}
			}
		}

		/// <summary>
		/// When false, StartTime and EndTime are ignored and every time of day passes
		/// IsActiveByTime.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool AvailableSelectTimes { get; set; }

		/// <summary>
		/// When false, DaysAvailable is ignored and every weekday passes IsActiveByDayOfWeek.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool AvailableSelectDays { get; set; }

		public bool AvailableSunday
		{
			get { return (DaysAvailable & Days.Sunday) == Days.Sunday; }
			set
			{
				if (AvailableSunday != value)
				{
					if (value)
					{
						DaysAvailable |= Days.Sunday;
					}
					else
					{
						DaysAvailable &= ~Days.Sunday;
					}
				}
			}
		}

		public bool AvailableThursday
		{
			get { return (DaysAvailable & Days.Thursday) == Days.Thursday; }
			set
			{
				if (AvailableThursday != value)
				{
					if (value)
					{
						DaysAvailable |= Days.Thursday;
					}
					else
					{
						DaysAvailable &= ~Days.Thursday;
					}
				}
			}
		}

		public bool AvailableTuesday
		{
			get { return (DaysAvailable & Days.Tuesday) == Days.Tuesday; }
			set
			{
				if (AvailableTuesday != value)
				{
					if (value)
					{
						DaysAvailable |= Days.Tuesday;
					}
					else
					{
						DaysAvailable &= ~Days.Tuesday;
					}
				}
			}
		}

		public bool AvailableWednesday
		{
			get { return (DaysAvailable & Days.Wednesday) == Days.Wednesday; }
			set
			{
				if (AvailableWednesday != value)
				{
					if (value)
					{
						DaysAvailable |= Days.Wednesday;
					}
					else
					{
						DaysAvailable &= ~Days.Wednesday;
					}
				}
			}
		}

		/// <summary>
		/// Flag set behind all seven weekday properties. The binary format stores it as one byte,
		/// so only its low eight bits survive a round trip.
		/// </summary>
		[XmlSerializeDefault("Days.None")]
		public Days DaysAvailable { get; set; }

		/// <summary>
		/// Still read and written in both formats, so its slot in the binary layout must stay.
		/// </summary>
		[Obsolete]
		[XmlSerializeKey("Id")]
		public Dictionary<int, KitchenTerminalDisplay> KitchenDisplays { get; set; }

		[XmlSerializeKey("Id")]
		public Dictionary<int, KitchenQueueKitchenView> KitchenViews { get; set; }

		/// <summary>
		/// IsActiveByTime compares only the time-of-day part of this value and ignores its date.
		/// </summary>
		[XmlSerializeTime]
		[XmlSerializeDefault("DateTime.MinValue")]
		public DateTime EndTime { get; set; }

		[XmlSerializeTime]
		[XmlSerializeDefault("DateTime.MinValue")]
		public DateTime StartTime { get; set; }
		
		[XmlSerializeDefault("false")]
		public bool IsActivatedManually{ get; set; }

		[XmlSerializeTime]
		[XmlSerializeDefault("DateTime.MinValue")]
		public DateTime ActivatedTime { get; set; }

		/// <summary>
		/// Creates both dictionaries empty, so the Count and enumeration calls in Write work on a
		/// fresh object.
		/// </summary>
		public LoadBalanceOverride()
		{
			KitchenDisplays = new Dictionary<int, KitchenTerminalDisplay>();
			KitchenViews = new Dictionary<int, KitchenQueueKitchenView>();
		}

		/// <summary>
		/// Combines the base IsDeleted flag with the time and weekday checks, and all three must
		/// pass. IsActivatedManually and ActivatedTime are not consulted here.
		/// </summary>
		public bool IsActive(DateTime orderTime)
		{
			return !IsDeleted && IsActiveByTime(orderTime) && IsActiveByDayOfWeek(orderTime);
		}

		/// <summary>
		/// Returns the flag for the date's weekday as stored. The date is not converted to local
		/// time first, unlike in IsActiveByTime.
		/// </summary>
		private bool IsActiveByDayOfWeek(DateTime date)
		{
			if (!AvailableSelectDays)
			{
				return true;
			}
			switch (date.DayOfWeek)
			{
				case DayOfWeek.Sunday:
					return AvailableSunday;
				case DayOfWeek.Monday:
					return AvailableMonday;
				case DayOfWeek.Tuesday:
					return AvailableTuesday;
				case DayOfWeek.Wednesday:
					return AvailableWednesday;
				case DayOfWeek.Thursday:
					return AvailableThursday;
				case DayOfWeek.Friday:
					return AvailableFriday;
				case DayOfWeek.Saturday:
					return AvailableSaturday;
			}
			return false;
		}

		/// <summary>
		/// Checks StartTime ≤ local time of day ≤ EndTime, with both ends inclusive. Example: with
		/// start 09:00 and end 17:00, an order at 17:00 local time gives true and one at 17:01
		/// gives false. A window whose end is earlier than its start, such as 22:00 to 02:00,
		/// matches no time. ToLocalTime treats an Unspecified-kind value as UTC and leaves a Local
		/// one unchanged, while StartTime and EndTime are used as stored.
		/// </summary>
		private bool IsActiveByTime(DateTime date)
		{
			if (!AvailableSelectTimes)
			{
				return true;
			}
			if (StartTime.TimeOfDay <= date.ToLocalTime().TimeOfDay)
			{
				return EndTime.TimeOfDay >= date.ToLocalTime().TimeOfDay;
			}
			return false;
		}

		/// <summary>
		/// Reads in exactly the order Write emits: the two selection flags, the days byte, then
		/// each dictionary as a count followed by key/object pairs, then the times. Each dictionary
		/// is replaced by a new one sized to its count, which discards the earlier contents, and a
		/// repeated key makes Add throw.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			AvailableSelectTimes = reader.ReadBoolean();
			AvailableSelectDays = reader.ReadBoolean();
			DaysAvailable = (Days)reader.ReadByte();
			int displayCount = reader.ReadInt32();
			KitchenDisplays = new Dictionary<int, KitchenTerminalDisplay>(displayCount);
			for (int i = 0; i < displayCount; i++)
			{
				int key = reader.ReadInt32();
				var value = reader.ReadObject<KitchenTerminalDisplay>();
				KitchenDisplays.Add(key, value);
			}
			int viewCount = reader.ReadInt32();
			KitchenViews = new Dictionary<int, KitchenQueueKitchenView>(viewCount);
			for (int j = 0; j < viewCount; j++)
			{
				int key2 = reader.ReadInt32();
				var value2 = reader.ReadObject<KitchenQueueKitchenView>();
				KitchenViews.Add(key2, value2);
			}
			EndTime = reader.ReadDateTime();
			StartTime = reader.ReadDateTime();
			IsActivatedManually = reader.ReadBoolean();
			ActivatedTime = reader.ReadDateTime();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(AvailableSelectTimes);
			writer.WriteBoolean(AvailableSelectDays);
			writer.WriteByte((byte)DaysAvailable);
			writer.WriteInt32(KitchenDisplays.Count);
			foreach (var current in KitchenDisplays)
			{
				int key = current.Key;
				writer.WriteInt32(key);
				var value = current.Value;
				writer.WriteObject(value);
			}
			writer.WriteInt32(KitchenViews.Count);
			foreach (var current2 in KitchenViews)
			{
				int key2 = current2.Key;
				writer.WriteInt32(key2);
				var value2 = current2.Value;
				writer.WriteObject(value2);
			}
			writer.WriteDateTime(EndTime);
			writer.WriteDateTime(StartTime);
			writer.WriteBoolean(IsActivatedManually);
			writer.WriteDateTime(ActivatedTime);
		}

		/// <summary>
		/// Reads by element name. The two dictionaries are rebuilt from KitchenDisplay and
		/// KitchenView child elements, keyed by each item's Id, with the current dictionary passed
		/// as the last argument. StartTime and EndTime use the time-only reader, while
		/// ActivatedTime uses the full date-time reader.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			AvailableSelectTimes = reader.ReadBoolean("AvailableSelectTimes", false);
			AvailableSelectDays = reader.ReadBoolean("AvailableSelectDays", false);
			DaysAvailable = reader.ReadEnum("DaysAvailable", Days.None);
			KitchenDisplays = reader.ReadObjectDictionary<Dictionary<int, KitchenTerminalDisplay>, int, KitchenTerminalDisplay>("KitchenDisplays", "KitchenDisplay", k => k.Id, KitchenDisplays);
			KitchenViews = reader.ReadObjectDictionary("KitchenViews", "KitchenView", (KitchenQueueKitchenView k) => k.Id, KitchenViews);
			EndTime = reader.ReadTime("EndTime", DateTime.MinValue);
			StartTime = reader.ReadTime("StartTime", DateTime.MinValue);
			IsActivatedManually = reader.ReadBoolean("IsActivatedManually", false);
			ActivatedTime = reader.ReadDateTime("ActivatedTime", DateTime.MinValue);
		}

		/// <summary>
		/// Mirrors Read(IXmlReader) with the same element names, and each default given here equals
		/// the one Read passes for that name.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean("AvailableSelectTimes", AvailableSelectTimes, false);
			writer.WriteBoolean("AvailableSelectDays", AvailableSelectDays, false);
			writer.WriteEnum("DaysAvailable", DaysAvailable, Days.None);
			writer.WriteObjectDictionary("KitchenDisplays", "KitchenDisplay", KitchenDisplays);
			writer.WriteObjectDictionary("KitchenViews", "KitchenView", KitchenViews);
			writer.WriteTime("EndTime", EndTime, DateTime.MinValue);
			writer.WriteTime("StartTime", StartTime, DateTime.MinValue);
			writer.WriteBoolean("IsActivatedManually", IsActivatedManually, false);
			writer.WriteDateTime("ActivatedTime", ActivatedTime, DateTime.MinValue);
		}
	}
}
