/*
 * Marker attribute for properties; it carries no data.
 */
using System;

namespace Syrator.Settings.Common
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UniqueKeyAttribute : Attribute
    {
        public UniqueKeyAttribute()
        {
        }
    }
}
