using System.Threading;

namespace SELVARA.Console.Threading
{
    /// <summary>
    /// A counting semaphore whose count can be set back: WaitOne waits for a unit and takes it,
    /// AddOne gives one, Reset sets the count.
    /// </summary>
    public class Semaphore
    {
        private readonly object gate = new object();
        private int count;

        public Semaphore(int count)
        {
            this.count = count;
        }

        public void WaitOne()
        {
            lock (gate)
            {
                while (count == 0)
                    Monitor.Wait(gate);
                count--;
            }
        }

        public void AddOne()
        {
            lock (gate)
            {
                count++;
                Monitor.Pulse(gate);
            }
        }

        public void Reset(int count)
        {
            lock (gate)
            {
                this.count = count;
                Monitor.PulseAll(gate);
            }
        }
    }
}
