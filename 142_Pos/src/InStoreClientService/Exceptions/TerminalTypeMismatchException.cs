/*
 * Derives straight from Exception rather than PosException and adds no members.
 */
using System;

namespace Pos.InStoreClientService.Exceptions
{
    public class TerminalTypeMismatchException : Exception
    {
        public TerminalTypeMismatchException()
        {
        }
    }
}
