/*
 * Exception type for biometric hardware failures, built through internal constructors that carry
 * either a message or a wrapped inner exception.
 */
using System;

namespace Syrator.Hardware
{
    public class BiometricException : Exception
    {
        internal BiometricException(Exception inner)
            : base(null, inner)
        {

        }

        internal BiometricException(string message)
            : base(message)
        {

        }
    }
}
