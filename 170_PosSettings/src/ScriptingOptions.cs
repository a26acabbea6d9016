/*
 * Holds the close-order script setting and serializes it after the base data as one string. It
 * uses the ReadStringNull/WriteStringNull pair that matches its [SerializeNull] marking, so a null
 * script is allowed.
 */
using System.Runtime.Serialization;

using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class ScriptingOptions : OwnedSettingsObject
    {
        #region Properties - Read/Write

        [SerializeNull]
        private string _closeOrderScript;
        [DataMember]
        public string CloseOrderScript
        {
            get { return _closeOrderScript; }
            set { SetProperty(ref _closeOrderScript, value, nameof(CloseOrderScript)); }
        }

        #endregion


        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _closeOrderScript = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(_closeOrderScript);
        }

        #endregion
    }
}
