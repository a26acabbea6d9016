using System;

// ReSharper disable CheckNamespace

namespace Pos.Windows.Annotations
{
    /// <summary>
    /// Razor attribute. Indicates that the marked parameter is used to build HTML output.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class RazorWriteMethodParameterAttribute : Attribute { }
}
