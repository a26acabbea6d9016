/*
 * A marker attribute with no members, allowed only on classes.
 */
using System;

namespace Pos.State.Events
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ShouldCloneStateAttribute : Attribute
    {
    }
}
