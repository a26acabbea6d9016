using System;
using JetBrains.Annotations;

// ReSharper disable CheckNamespace

namespace Pos.Windows.Annotations
{
    /// <summary>
    /// ASP.NET routing attribute.
    /// Indicates that the marked parameter, field, or property stores route data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class UriStringAttribute : Attribute
    {
        /// <summary>
        /// Leaves HttpVerb null, which means the route string can be associated with multiple
        /// verbs.
        /// </summary>
        public UriStringAttribute()
        {
        }

        /// <param name="httpVerb">
        /// The HTTP verb that the route string is associated with.
        /// Pass null if the route string can be associated with multiple verbs.
        /// </param>
        public UriStringAttribute(string httpVerb)
        {
            // Null is accepted here too and has the same meaning as the parameterless constructor;
            // the verb is only settable through a constructor.
            HttpVerb = httpVerb;
        }

        /// <summary>
        /// The HTTP verb that the route string is associated with.
        /// Null if the route string can be associated with multiple verbs.
        /// </summary>
        [CanBeNull] public string HttpVerb { get; }
    }
}
