using Syrator;

namespace Syrator.Hardware
{
    /// <summary>
    /// Base for caller ID sources; subclasses raise data through PostData.
    /// </summary>
    public abstract class CallerIdServer
    {
        public delegate void ReadDataDelegate(CallerIdData data);

        /// <summary>
        /// Made public such that any registered listener can get the data events. 
        /// </summary>
        public event ReadDataDelegate OnReadDataEvent;

        /// <summary>
        /// Every implementation has to be able to close the port.
        /// </summary>
        public abstract bool Close();

        /// <summary>
        /// Every implemenation has to initialize themselves given the settings
        /// </summary>
        public abstract void Initialize(CallerIdSettings settings);

        /// <summary>
        /// Every implementation has to be able to open the device.
        /// </summary>
        public abstract void Open();

        /// <summary>
        /// posts data to the registered listeners
        /// </summary>
        internal void PostData(CallerIdData data)
        {
            // Listeners run synchronously on whichever thread calls PostData.
            if (OnReadDataEvent != null)
                OnReadDataEvent(data);
        }
    }
}
