/*
 * Exception type that adds no data and has only a parameterless constructor.
 */
using System;

namespace Pos.ClientService
{
    public class InvalidSessionException : Exception
    {
        public InvalidSessionException()
        {
        }
    }
}
