using System;

namespace Pos.Windows
{
    /// <summary>
    /// Marks a ClientInterface call that needs an employee whose job allows it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JobDependentOptionAttribute : Attribute
    {
        public JobDependentOptionAttribute(JobType jobType)
        {
            JobType = jobType;
        }

        public JobType JobType { get; }
    }
}
