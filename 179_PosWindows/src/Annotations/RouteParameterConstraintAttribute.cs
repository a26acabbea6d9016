using System;
using JetBrains.Annotations;

namespace Pos.Windows.Annotations
{
    /// <summary>
    /// ASP.NET routing attribute.
    /// Indicates that the marked class is a parameter constraint for an ASP.NET route.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RouteParameterConstraintAttribute : Attribute
    {
        /// <param name="constraintName">The name of the route parameter constraint</param>
        public RouteParameterConstraintAttribute([NotNull] string constraintName)
        {
            // Stored as given with no null check; the NotNull annotation only declares the
            // caller's obligation, so a null name is kept and exposed through ConstraintName.
            ConstraintName = constraintName;
        }

        /// <summary>
        /// The name of the route parameter constraint
        /// </summary>
        [NotNull] public string ConstraintName { get; }

        /// <summary>
        /// The type that the route parameter constraint will try to convert into.
        /// Leave null if the route parameter constraint isn't a type converter.
        /// </summary>
        [CanBeNull] public Type ProposedType { get; set; }
    }
}
