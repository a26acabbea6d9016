/*
 * Records a change to an employee-related setting. The change applies to one of Employee, Job,
 * Permission or SecurityLevel, and Operation holds a string that comes with it. Each constructor
 * sets one target and the Operation, and leaves the other three null. Serialization always writes
 * all five values, so the unset targets must survive as null. Binary uses the null-aware read and
 * write for every field; XML uses the named-object calls.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class EmployeeSettingChangedEvent : EventBase
    {
        /// <summary>
        /// The setters are public, so more than one target can be set after construction, and all
        /// of them are serialized.
        /// </summary>
        public Employee Employee { get; set; }

        public Job Job { get; set; }

        public string Operation { get; set; }

        public Permission Permission { get; set; }

        public SecurityLevel SecurityLevel { get; set; }

        /// <summary>
        /// Built with Event.EmployeeSettingChanged and a true flag; the parameterless form leaves
        /// all five properties null until Read fills them.
        /// </summary>
        public EmployeeSettingChangedEvent()
            : base(Event.EmployeeSettingChanged, true)
        {
        }

        public EmployeeSettingChangedEvent(Employee employee, string operation)
            : this()
        {
            Employee = employee;
            Operation = operation;
        }

        public EmployeeSettingChangedEvent(Job job, string operation)
            : this()
        {
            Job = job;
            Operation = operation;
        }

        public EmployeeSettingChangedEvent(Permission permission, string operation)
            : this()
        {
            Permission = permission;
            Operation = operation;
        }

        public EmployeeSettingChangedEvent(SecurityLevel securityLevel, string operation)
            : this()
        {
            SecurityLevel = securityLevel;
            Operation = operation;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The binary order is Employee, Job, Operation, Permission, SecurityLevel, and it must
            // match Write. The null-aware variants let any of them be missing.
            Employee = reader.ReadObjectNull<Employee>();
            Job = reader.ReadObjectNull<Job>();
            Operation = reader.ReadStringNull();
            Permission = reader.ReadObjectNull<Permission>();
            SecurityLevel = reader.ReadObjectNull<SecurityLevel>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObjectNull(Employee);
            writer.WriteObjectNull(Job);
            writer.WriteStringNull(Operation);
            writer.WriteObjectNull(Permission);
            writer.WriteObjectNull(SecurityLevel);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            Employee = reader.ReadObject<Employee>(nameof(Employee), Employee);
            Job = reader.ReadObject<Job>(nameof(Job), Job);
            Operation = reader.ReadString(nameof(Operation), Operation);
            Permission = reader.ReadObject<Permission>(nameof(Permission), Permission);
            SecurityLevel = reader.ReadObject<SecurityLevel>(nameof(SecurityLevel), SecurityLevel);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            // A null target goes to the XML writer as it is; there is no separate null-aware call
            // here.
            writer.WriteObject(nameof(Employee), Employee);
            writer.WriteObject(nameof(Job), Job);
            writer.WriteString(nameof(Operation), Operation);
            writer.WriteObject(nameof(Permission), Permission);
            writer.WriteObject(nameof(SecurityLevel), SecurityLevel);
        }
    }
}
