/*
 * Abstract contract for a scale: initialize with settings, open, read weight, tare and close.
 */
namespace Syrator.Hardware
{
    public abstract class ScaleServer
    {
        public abstract bool Close();

        public abstract decimal GetWeight();

        public abstract void Initialize(ScaleSettings settings);

        public abstract void Open();

        public abstract void Tare(decimal weight);
    }
}
