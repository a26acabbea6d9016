using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to restart a machine
    /// </summary>
    public class RestartTerminalsEvent : EventBase
    {
        /// <summary>
        /// The binary field order is cache flag, reboot, backup, then terminal ids, which differs
        /// from the constructor's parameter order.
        /// </summary>
        private bool _clearLocalCache;
        private bool _reboot;
        private bool _shouldBackupSDF;

        private IdList _terminalIds;

        /// <summary>
        /// This will return a bool to clear the local cache
        /// </summary>
        public bool ClearLocalCache
        {
            get { return _clearLocalCache; }
        }

        /// <summary>
        /// Will this machine reboot
        /// </summary>
        public bool Reboot
        {
            get { return _reboot; }
        }

        /// <summary>
        /// This will return if we should backup the SDF
        /// </summary>
        public bool ShouldBackupSDF
        {
            get { return _shouldBackupSDF; }
        }

        /// <summary>
        /// Terminal ids
        /// </summary>
        public IdList TerminalIds
        {
            get { return _terminalIds; }
        }

        /// <summary>
        /// Restart a machine
        /// </summary>
        public RestartTerminalsEvent() : base(Event.TerminalsRestarted, false)
        {
            // Starting with an empty list means an event built with no arguments never has null
            // terminal ids before a read.
            _terminalIds = new IdList();
        }

        /// <summary>
        /// Restart a machine
        /// </summary>
        public RestartTerminalsEvent(IdList terminalIds, bool reboot, bool clearLocalCache, bool shouldBackupSDF)
            : this()
        {
            // The passed list is kept as given, so a caller changing it afterwards changes this
            // event too.
            _terminalIds = terminalIds;
            _reboot = reboot;
            _shouldBackupSDF = shouldBackupSDF;
            _clearLocalCache = clearLocalCache;
        }

        #region Read/Save/Write

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _clearLocalCache = reader.ReadBoolean();
            // Three booleans are read back to back with nothing to tell them apart, so their order
            // here must mirror Write.
            _reboot = reader.ReadBoolean();
            _shouldBackupSDF = reader.ReadBoolean();
            _terminalIds = reader.ReadObject<IdList>();
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteBoolean(_clearLocalCache);
            writer.WriteBoolean(_reboot);
            writer.WriteBoolean(_shouldBackupSDF);
            writer.WriteObject(_terminalIds);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _clearLocalCache = reader.ReadBoolean("ClearLocalCache", _clearLocalCache);
            _reboot = reader.ReadBoolean("Reboot", _reboot);
            _shouldBackupSDF = reader.ReadBoolean("ShouldBackupSDF", _shouldBackupSDF);
            // If the XML lacks this element the empty list from the constructor is kept.
            _terminalIds = reader.ReadObject<IdList>("TerminalIds", _terminalIds);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteBoolean("ClearLocalCache", _clearLocalCache);
            writer.WriteBoolean("Reboot", _reboot);
            writer.WriteBoolean("ShouldBackupSDF", _shouldBackupSDF);
            writer.WriteObject("TerminalIds", _terminalIds);
        }

        #endregion
    }
}
