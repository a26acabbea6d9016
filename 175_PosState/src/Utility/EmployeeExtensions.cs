/*
 * Gives Employee, EmployeeJob, Job and Shift a pair of Write extension methods each, one for the
 * binary IWriter and one for IXmlWriter, so callers serialize all four with the same call shape.
 */
using Syrator.Foundation;
using Pos.State.Labor;

namespace Pos.State.Utility
{
    public static class EmployeeExtensions
    {
        /// <summary>
        /// The binary overloads go through WriteObjectNull. The XML overloads wrap the object in an
        /// element named after its type, such as "Employee" or "Shift".
        /// </summary>
        public static void Write(this Employee employee, IWriter writer)
        {
            writer.WriteObjectNull(employee);
        }

        public static void Write(this Employee employee, IXmlWriter writer)
        {
            writer.WriteObject<Employee>("Employee",employee);
        }

        public static void Write(this EmployeeJob employeeJob, IWriter writer)
        {
            writer.WriteObjectNull(employeeJob);
        }

        public static void Write(this EmployeeJob employeeJob, IXmlWriter writer)
        {
            writer.WriteObject<EmployeeJob>("EmployeeJob",employeeJob);
        }

        public static void Write(this Job job, IWriter writer)
        {
            writer.WriteObjectNull(job);
        }

        public static void Write(this Job job, IXmlWriter writer)
        {
            writer.WriteObject<Job>("Job", job);
        }

        public static void Write(this Shift shift, IWriter writer)
        {
            writer.WriteObjectNull(shift);
        }

        public static void Write(this Shift shift, IXmlWriter writer)
        {
            writer.WriteObject<Shift>("Shift", shift);
        }
    }
}
