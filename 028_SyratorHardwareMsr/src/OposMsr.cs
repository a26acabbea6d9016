/*
 * Adapts an OPOS card-reader control to the MagStripeServer contract. Each data event builds the
 * same length-prefixed track 1 and track 2 string as the HID driver, stores it, posts all three
 * tracks and re-enables data events for the next swipe. The stored string is read and written
 * under LockObject, so handler writes and caller reads do not interleave.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Pos.Windows;
using POS.Devices;

namespace Syrator.Hardware.Msr
{
    partial class OposMsr : MagStripeServer
    {
        private object m_LockObject;
        private OPOSMSR _oposMsr = null;

        public object LockObject
        {
            get { return m_LockObject; }
            set { m_LockObject = value; }
        }

        public OposMsr() : base()
        {
            m_LockObject = new object();
        }

        private void oposMsr_ErrorEvent(int resultCode, int resultCodeExtended, int errorLocus, ref int errorResponse)
        {
            // Re-enabling data events after an error lets later swipes raise data events again.
            _oposMsr.DataEventEnabled = true;
        }

        private void _oposMsr_DataEvent(int Status)
        {
            string strRtn = string.Format("{0:D3}T1{1:D3}{2}T2{3:D3}{4}",
                                          8 + _oposMsr.Track1Data.Length + _oposMsr.Track2Data.Length,
                                          _oposMsr.Track1Data.Length,
                                          _oposMsr.Track1Data,
                                          _oposMsr.Track2Data.Length,
                                          _oposMsr.Track2Data);
            ClearData();
            SetData(strRtn);
            PostData(_oposMsr.Track1Data, _oposMsr.Track2Data, _oposMsr.Track3Data);
            // OPOS turns DataEventEnabled off when it delivers an event, so without this line no
            // further swipe would be reported.
            _oposMsr.DataEventEnabled = true;
        }


        public override string GetData()
        {
            lock (LockObject)
            {
                return m_sMagStripeData;
            }
        }

        public override void SetData(string sMagStripeData)
        {
            lock (LockObject)
            {
                m_sMagStripeData = sMagStripeData;
            }

        }

        public override void ClearData()
        {
            lock (LockObject)
            {
                m_sMagStripeData = String.Empty;
            }

        }

        public override bool IsDummyReader()
        {
            return false;
        }

        public override void WaitForSwipeEvent()
        {
        }
    }
}
