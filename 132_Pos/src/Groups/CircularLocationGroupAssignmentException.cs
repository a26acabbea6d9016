/*
 * An exception type that adds no members to the base Exception.
 */
using System;

namespace Pos.Groups
{
    public class CircularLocationGroupAssignmentException : Exception
    {
    }
}
