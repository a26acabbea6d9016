/*
 * Provider selector; None is the zero default, and settings mapping produces nothing for it.
 */
namespace Payment.Contactless.Core.Enum
{
    public enum ContactlessProvider
    {
        None = 0,
        CheckPlease
    }
}
