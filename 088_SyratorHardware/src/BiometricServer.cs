/*
 * Declares an abstract device lifecycle of Initialize, Open and Close for subclasses to fill in,
 * with Close reporting success as a bool.
 */
namespace Syrator.Hardware
{
    public abstract class BiometricServer
    {
        public abstract void Initialize(BiometricSettings settings);

        public abstract void Open();

        public abstract bool Close();
    }
}
