using System;

namespace Syrator.Hardware
{
    /// <summary>
    /// Wraps driver failures so callers catch one exception type whatever the back end.
    /// </summary>
    public class CoinDispenserException : Exception
    {
        internal CoinDispenserException(Exception inner) : base(null, inner)
        {
        }

        internal CoinDispenserException(string message) : base(message)
        {
        }
    }
}
