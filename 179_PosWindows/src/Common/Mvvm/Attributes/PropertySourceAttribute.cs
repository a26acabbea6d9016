using System;

namespace Pos.Common.Mvvm.Attributes
{
    /// <summary>
    /// Names the properties a computed property is worked out from (see ComputedBindableBase).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public sealed class PropertySourceAttribute : Attribute
    {
        public PropertySourceAttribute(params string[] sourceNames)
        {
            SourceNames = sourceNames ?? new string[0];
        }

        public string[] SourceNames { get; }
    }
}
