/*
 * Adds a name to the keyed base object, streamed after the base fields and shown in the debugger
 * as the name followed by the bracketed Id.
 */
using System.Runtime.Serialization;

using Pos.Settings.Interfaces;

using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.Settings
{
    [DataContract]
    [System.Diagnostics.DebuggerDisplay("{Name} [{Id}]")]
    public class NamedSettingsObject : KeyedSettingsObject, INamedSetting, IIdName, ISoftDelete
    {
        [SerializeNull]
        private string _name;

        [DataMember]
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        #region Read/Write

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Read and Write both use the Null-suffixed string calls, keeping the stream symmetric
            // for a name that may be null.
            _name = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(_name);
        }

        #endregion
    }
}
