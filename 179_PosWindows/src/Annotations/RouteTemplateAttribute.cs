using System;

// ReSharper disable CheckNamespace

namespace Pos.Windows.Annotations
{
    /// <summary>
    /// ASP.NET routing attribute. Indicates that the marked parameter, field, or property
    /// is an ASP.NET route template.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class RouteTemplateAttribute : Attribute { }
}
