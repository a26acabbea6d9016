/*
 * Derives straight from Exception, so a catch of PosException does not catch it.
 */
using System;

namespace Pos.InStoreClientService.Exceptions
{
    public class TerminalHostingException : Exception
    {
        public TerminalHostingException()
        {
        }
    }
}
