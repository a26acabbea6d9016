/*
 * Defines the contract that each reader driver fulfils and the state the drivers share: the stored
 * swipe string, the activated flag and the two events. A driver decodes a swipe, stores the string
 * and calls PostData, which raises OnReadDataEvent to the MagStripeReader that subscribed.
 * MagStripeSettings carries the port and OPOS name values handed to ActivateReader.
 */
namespace Syrator.Hardware.Msr
{
    public abstract class MagStripeServer
    {
        public delegate void DeviceActiveDelegate();
        public delegate void ReadDataDelegate(string sTrack1, string sTrack2, string sTrack3);

        public event DeviceActiveDelegate OnDeviceActive;
        public event ReadDataDelegate OnReadDataEvent;

        protected string m_sMagStripeData;
        protected bool m_bReaderActivated;

        public MagStripeServer()
        {
        }

        public string MagStripeData
        {
            get { return m_sMagStripeData; }
            set { m_sMagStripeData = value; }
        }

        public bool ReaderActivated
        {
            get { return m_bReaderActivated; }
            // Only code in this assembly can change the flag. MagStripeReader reads it to decide
            // whether a driver it is replacing needs CloseReader.
            internal set { m_bReaderActivated = value; }
        }

        /// <summary>
        /// The null check keeps a swipe that has no subscriber from throwing.
        /// </summary>
        internal void PostData(string sTrack1, string sTrack2, string sTrack3)
        {
            if (OnReadDataEvent != null)
            {
                OnReadDataEvent(sTrack1, sTrack2, sTrack3);
            }
        }

        internal void NotifyDeviceActive()
        {
            if (OnDeviceActive != null)
            {
                OnDeviceActive();
            }
        }

        public abstract bool ActivateReader(MagStripeSettings settings);
        public abstract void WaitForSwipeEvent();
        public abstract bool CloseReader();
        public abstract string GetData();
        public abstract void SetData(string sMagStripeData);
        public abstract void ClearData();
        public abstract bool IsDummyReader();
    }

    public class MagStripeSettings
    {
        internal uint m_nPort;
        internal string m_sOposName;

        public uint Port
        {
            get { return m_nPort; }
            set { m_nPort = value; }
        }

        public string OposName
        {
            get { return m_sOposName; }
            set { m_sOposName = value; }
        }
    }
}
