/*
 * An exception only this assembly can create, wrapping either an inner exception or a plain
 * message.
 */
using System;

namespace Syrator.Hardware.Kitchen.External
{
    public class ExternalKitchenException : Exception
    {
        internal ExternalKitchenException(Exception inner) : base(null, inner)
        {
        }

        internal ExternalKitchenException(string message) : base(message)
        {
        }
    }
}
