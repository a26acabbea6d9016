using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Pos.State.Labor;
using System;
using System.Collections.Generic;

namespace Pos.State.Labor
{
     /// <summary>
    /// Defines the <see cref="Shift" />
    /// </summary>
    public class Shift : ISerialize, IXmlSerialize
    {
        #region Fields

      /// <summary>
      /// The working day this shift is booked to, kept apart from the clock times so a shift that
      /// crosses midnight still belongs to one business date.
      /// </summary>
      private DateTime _businessDate;
        
        /// <summary>
        /// DateTime.MinValue means the shift has not been clocked out; the XML writer leaves the
        /// element out at that value.
        /// </summary>
        [XmlSerializeDefault("DateTime.MinValue")]
        private DateTime _clockOutBusinessDate;

        [XmlSerializeDefault("0")]
        private decimal _declaredTips;
        
        [XmlSerializeDefault("false")]
        private bool _deleted;
        
        /// <summary>
        /// DateTime.MinValue marks an open shift; IsClockedIn, CurrentShift and the overlap check
        /// all read this sentinel.
        /// </summary>
        [XmlSerializeDefault("DateTime.MinValue")]
        private DateTime _endTimeField;
        
        private DateTime _startTimeField;

        #endregion

        #region Properties Updated
        /// <summary>
        /// Gets or sets the BusinessDate
        /// </summary>
        public DateTime BusinessDate
        {
            // Setters go through SetProperty so only a real change bumps ModifiedTime; assigning
            // the same date leaves it alone.
            get => _businessDate;
            set => SetProperty(ref _businessDate, value);
        }

        /// <summary>
        /// Gets or sets the Breaks
        /// </summary>
        public Breaks Breaks { get; set; }

        /// <summary>
        /// Gets or sets the ClockOutBusinessDate
        /// </summary>
        public DateTime ClockOutBusinessDate
        {
            get => _clockOutBusinessDate;
            set => SetProperty(ref _clockOutBusinessDate, value);
        }

        /// <summary>
        /// Gets or sets the DeclaredTips
        /// </summary>
        public decimal DeclaredTips
        {
            get => _declaredTips;
            set => SetProperty(ref _declaredTips, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether Deleted
        /// </summary>
        public bool Deleted
        {
            get => _deleted;
            set => SetProperty(ref _deleted, value);
        }

        /// <summary>
        /// Gets or sets the EmployeeId
        /// </summary>
        public int EmployeeId { get; set; }

        /// <summary>
        /// Gets or sets the EndTime
        /// </summary>
        public DateTime EndTime
        {
            get => _endTimeField;
            set => SetProperty(ref _endTimeField, value);
        }
            
        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the JobId
        /// </summary>
        public int JobId { get; set; }

        /// <summary>
        /// Gets or sets the ModifiedTime
        /// </summary>
        public DateTimeOffset ModifiedTime { get; set; }

        /// <summary>
        /// Gets or sets the Number
        /// </summary>
        public byte Number { get; set; }

        /// <summary>
        /// Gets or sets the PayPeriodId
        /// </summary>
        public Guid PayPeriodId { get; set; }

        /// <summary>
        /// Gets or sets the PayRate
        /// </summary>
        [XmlSerializeDefault("0")]
        public decimal PayRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether SelfBanking
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool SelfBanking { get; set; }

        /// <summary>
        /// Gets or sets the StartTime
        /// </summary>
        public DateTime StartTime
        {
            get => _startTimeField;
            set => SetProperty(ref _startTimeField, value);
        }
        #endregion

        #region Properties Not Updated
        /// <summary>
        /// Edits, Breaks and the minutes fields set ModifiedTime only through the methods that wrap
        /// them, never by plain assignment.
        /// </summary>
        public List<ShiftEditAudit> Edits { get; set; } = new List<ShiftEditAudit>();

        /// <summary>
        /// Gets or sets the MinutesWorked
        /// </summary>
        [XmlSerializeIgnore]
        public MinutesWorked MinutesWorked { get; set; }

        /// <summary>
        /// Gets or sets the MinutesWorkedByHour
        /// </summary>
        [SerializeIgnore]
        [XmlSerializeIgnore]
        public Dictionary<int, MinutesWorked> MinutesWorkedByHour { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Shift"/> class.
        /// </summary>
        public Shift()
        {
            // Every collection is created here so a fresh shift never hands back null Breaks or
            // MinutesWorkedByHour.
            Breaks = new Breaks();
            MinutesWorked = new MinutesWorked();
            MinutesWorkedByHour = new Dictionary<int, MinutesWorked>();
            // Takes local time; StartNewShift and EndShift overwrite this with a value built from
            // the clock time.
            ModifiedTime = DateTimeOffset.Now;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shift"/> class.
        /// </summary>
        /// <param name="businessDate">The businessDate<see cref="DateTime"/></param>
        /// <param name="breaks">The breaks<see cref="Breaks"/></param>
        /// <param name="clockOutBusinessDate">The clockOutBusinessDate<see cref="DateTime"/></param>
        /// <param name="declaredTips">The declaredTips<see cref="decimal"/></param>
        /// <param name="deleted">The deleted<see cref="bool"/></param>
        /// <param name="edits">The edits<see cref="List{ShiftEditAudit}"/></param>
        /// <param name="employeeId">The employeeId<see cref="int"/></param>
        /// <param name="endTime">The endTime<see cref="DateTime"/></param>
        /// <param name="id">The id<see cref="Guid"/></param>
        /// <param name="jobId">The jobId<see cref="int"/></param>
        /// <param name="modifiedTime">The modifiedTime<see cref="DateTimeOffset"/></param>
        /// <param name="number">The number<see cref="byte"/></param>
        /// <param name="payPeriodId">The payPeriodId<see cref="Guid"/></param>
        /// <param name="payRate">The payRate<see cref="decimal"/></param>
        /// <param name="selfBanking">The selfBanking<see cref="bool"/></param>
        /// <param name="startTime">The startTime<see cref="DateTime"/></param>
        /// <param name="minutesWorked">The minutesWorked<see cref="MinutesWorked"/></param>
        /// <param name="minutesWorkedByHour">The minutesWorkedByHour<see cref="Dictionary{int, MinutesWorked}"/></param>
        [Newtonsoft.Json.JsonConstructor]
        public Shift(DateTime businessDate, Breaks breaks, DateTime clockOutBusinessDate, decimal declaredTips, bool deleted, List<ShiftEditAudit> edits, int employeeId, DateTime endTime, Guid id, int jobId, DateTimeOffset modifiedTime, byte number, Guid payPeriodId, decimal payRate, bool selfBanking, DateTime startTime, MinutesWorked minutesWorked, Dictionary<int, MinutesWorked> minutesWorkedByHour)
        {
            // Each assignment goes through a setter, so ModifiedTime may be reset to now as values
            // change; it is assigned after these, which puts the passed value back in place.
            BusinessDate = businessDate;
            Breaks = breaks;
            ClockOutBusinessDate = clockOutBusinessDate;
            DeclaredTips = declaredTips;
            Deleted = deleted;
            Edits = edits;
            EmployeeId = employeeId;
            EndTime = endTime;
            Id = id;
            JobId = jobId;
            Number = number;
            PayPeriodId = payPeriodId;
            PayRate = payRate;
            SelfBanking = selfBanking;
            StartTime = startTime;
            MinutesWorked = minutesWorked;
            MinutesWorkedByHour = minutesWorkedByHour;
            ModifiedTime = modifiedTime;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The Clone
        /// </summary>
        /// <returns>The <see cref="Shift"/></returns>
        public Shift Clone() => BinarySerializer.Clone(this);

        /// <summary>
        /// The AddBreak
        /// </summary>
        /// <param name="break">The break<see cref="Break"/></param>
        public void AddBreak(Break @break)
        {
            // ModifiedTime is stamped with the current time, not the break's own start time.
            Breaks.Add(@break);
            UpdateModifiedTime();
        }

        /// <summary>
        /// The AddBreak
        /// </summary>
        /// <param name="break">The break<see cref="Break"/></param>
        /// <param name="modifiedDateTime">The modifiedDateTime<see cref="DateTime"/></param>
        public void AddBreak(Break @break, DateTime modifiedDateTime)
        {
            // Takes the given time as the modified time, so a break entered after the fact stamps
            // its own start rather than now.
            Breaks.Add(@break);
            UpdateModifiedTime(modifiedDateTime);
        }

        /// <summary>
        /// The ClearBreaks
        /// </summary>
        public void ClearBreaks()
        {
            Breaks.Clear();
            UpdateModifiedTime();
        }

        /// <summary>
        /// The EndBreak
        /// </summary>
        /// <param name="breakNumber">The breakNumber<see cref="byte"/></param>
        /// <param name="endTime">The endTime<see cref="DateTime"/></param>
        public void EndBreak(byte breakNumber, DateTime endTime)
        {
            // An unknown break number is ignored silently, with no error and no ModifiedTime
            // change.
            Break breakItem = Breaks.GetBreakByNumber(breakNumber);
            if (breakItem == null)
                return;

            // The break is handed this shift so it can reach back into it when its end time is
            // set.
            breakItem.SetEndTime(endTime, this);
        }

        /// <summary>
        /// Gets the CurrentBreak
        /// </summary>
        public Break CurrentBreak => Breaks.CurrentBreak;

        /// <summary>
        /// Gets a value indicating whether IsClockedIn
        /// </summary>
        public bool IsClockedIn => EndTime == DateTime.MinValue;

        /// <summary>
        /// The RemoveBreak
        /// </summary>
        /// <param name="break">The break<see cref="Break"/></param>
        public void RemoveBreak(Break @break)
        {
            // ModifiedTime changes only when the break was actually in the list.
            if (Breaks.Remove(@break))
                UpdateModifiedTime();
        }

        /// <summary>
        /// The SetProperty
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field">The field<see cref="T"/></param>
        /// <param name="newValue">The newValue<see cref="T"/></param>
        /// <returns>The <see cref="bool"/></returns>
        protected virtual bool SetProperty<T>(ref T field, T newValue)
        {
            // object.Equals compares by value for DateTime, decimal and bool, so an unchanged
            // value returns false and leaves ModifiedTime as it was.
            if (Equals(field, newValue))
                return false;
            field = newValue;
            UpdateModifiedTime();
            return true;
        }

        /// <summary>
        /// The StartBreak
        /// </summary>
        /// <param name="breakNumber">The breakNumber<see cref="byte"/></param>
        /// <param name="typeId">The typeId<see cref="int"/></param>
        /// <param name="isPaid">The isPaid<see cref="bool"/></param>
        /// <param name="startTime">The startTime<see cref="DateTime"/></param>
        public void StartBreak(byte breakNumber, int typeId, bool isPaid, DateTime startTime)
        {
            // The break keeps this shift's Id, so Id should be set before any break is started.
            Break breakItem = new Break(Id, breakNumber, startTime, typeId, isPaid);
            AddBreak(breakItem, startTime);
        }

        /// <summary>
        /// The UpdateModifiedTime
        /// </summary>
        public void UpdateModifiedTime() => ModifiedTime = DateTimeOffset.Now;

        /// <summary>
        /// The UpdateModifiedTime
        /// </summary>
        /// <param name="modifiedTime">The modifiedTime<see cref="DateTimeOffset"/></param>
        public void UpdateModifiedTime(DateTimeOffset modifiedTime) => ModifiedTime = modifiedTime;

        #endregion

        #region Serialize

        /// <summary>
        /// Binary layout: fields are read in exactly the order Write puts them down; adding,
        /// removing or moving a field breaks every stored shift unless both sides change together.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // Private fields are set directly so reading does not go through SetProperty and
            // overwrite ModifiedTime.
            _businessDate = reader.ReadDateTime();
            _clockOutBusinessDate = reader.ReadDateTime();
            _declaredTips = reader.ReadDecimal();
            _deleted = reader.ReadBoolean();
            _endTimeField = reader.ReadDateTime();
            _startTimeField = reader.ReadDateTime();
            Breaks = reader.ReadObject<Breaks>();
            Edits = reader.ReadObjectList<ShiftEditAudit>();
            EmployeeId = reader.ReadInt32();
            Id = reader.ReadGuid();
            JobId = reader.ReadInt32();
            ModifiedTime = reader.ReadDateTimeOffset();
            Number = reader.ReadByte();
            PayPeriodId = reader.ReadGuid();
            PayRate = reader.ReadDecimal();
            SelfBanking = reader.ReadBoolean();
            // MinutesWorkedByHour is not in the binary stream and comes back empty.
            MinutesWorked = reader.ReadObject<MinutesWorked>();
        }

        /// <summary>
        /// Must stay in step, field for field, with ISerialize.Read above.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(_businessDate);
            writer.WriteDateTime(_clockOutBusinessDate);
            writer.WriteDecimal(_declaredTips);
            writer.WriteBoolean(_deleted);
            writer.WriteDateTime(_endTimeField);
            writer.WriteDateTime(_startTimeField);
            writer.WriteObject(Breaks);
            writer.WriteObjectList<ShiftEditAudit>(Edits);
            writer.WriteInt32(EmployeeId);
            writer.WriteGuid(Id);
            writer.WriteInt32(JobId);
            writer.WriteDateTimeOffset(ModifiedTime);
            writer.WriteByte(Number);
            writer.WriteGuid(PayPeriodId);
            writer.WriteDecimal(PayRate);
            writer.WriteBoolean(SelfBanking);
            writer.WriteObject(MinutesWorked);
        }

        #endregion Serialize

        #region IXmlSerialize

        /// <summary>
        /// Each read falls back to the current value or the same default the writer leaves out, so
        /// a missing element gives MinValue, zero or false.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            _businessDate = reader.ReadDateTime("BusinessDate", _businessDate);
            // A missing element means the shift was never clocked out, matching the writer's
            // default.
            _clockOutBusinessDate = reader.ReadDateTime("ClockOutBusinessDate", DateTime.MinValue);
            _declaredTips = reader.ReadDecimal("DeclaredTips", 0);
            _deleted = reader.ReadBoolean("Deleted", false);
            _endTimeField = reader.ReadDateTime("EndTime", DateTime.MinValue);
            _startTimeField = reader.ReadDateTime("StartTime", _startTimeField);
            Breaks = reader.ReadObjectList<Breaks, Break>("Breaks", "Break", Breaks);
            Edits = reader.ReadObjectList<List<ShiftEditAudit>, ShiftEditAudit>("Edits", "Edit", Edits);
            EmployeeId = reader.ReadInt32("EmployeeId", EmployeeId);
            Id = reader.ReadGuid("Id", Id);
            JobId = reader.ReadInt32("JobId", JobId);
            ModifiedTime = reader.ReadDateTimeOffset("ModifiedTime", ModifiedTime);
            Number = reader.ReadByte("Number", Number);
            PayPeriodId = reader.ReadGuid("PayPeriodId", PayPeriodId);
            PayRate = reader.ReadDecimal("PayRate", 0);
            SelfBanking = reader.ReadBoolean("SelfBanking", false);
        }

        /// <summary>
        /// Values equal to the given default are left out of the XML and rebuilt from that default
        /// on read.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteDateTime("BusinessDate", _businessDate);
            writer.WriteDateTime("ClockOutBusinessDate", _clockOutBusinessDate, DateTime.MinValue);
            writer.WriteDecimal("DeclaredTips", _declaredTips, 0);
            writer.WriteBoolean("Deleted", _deleted, false);
            writer.WriteDateTime("EndTime", _endTimeField, DateTime.MinValue);
            writer.WriteDateTime("StartTime", _startTimeField);
            // MinutesWorked and MinutesWorkedByHour are not written to XML and must be worked out
            // again after loading.
            writer.WriteObjectList<Break>("Breaks", "Break", Breaks);
            writer.WriteObjectList<ShiftEditAudit>("Edits", "Edit", Edits);
            writer.WriteInt32("EmployeeId", EmployeeId);
            writer.WriteGuid("Id", Id);
            writer.WriteInt32("JobId", JobId);
            writer.WriteDateTimeOffset("ModifiedTime", ModifiedTime);
            writer.WriteByte("Number", Number);
            writer.WriteGuid("PayPeriodId", PayPeriodId);
            writer.WriteDecimal("PayRate", PayRate, 0);
            writer.WriteBoolean("SelfBanking", SelfBanking, false);
        }

        #endregion IXmlSerialize
    }
}
