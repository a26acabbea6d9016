/*
 * A panel control of type WaitList that adds no state of its own, so each binary and XML read and
 * write only forwards to the PanelControl base.
 */
namespace Pos
{
    using System;
    using Syrator.Foundation;

    [Serializable]
    public class PanelWaitList : PanelControl
    {
        public PanelWaitList()
            : this(PanelControlType.WaitList)
        {
        }

        /// <summary>
        /// Lets derived panels pass their own PanelControlType while reusing this class; the public
        /// constructor fixes the type to WaitList.
        /// </summary>
        protected internal PanelWaitList(PanelControlType type)
            : base(type)
        {
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
        }
    }
}
