/*
 * Requests settings of one type given as an int. With no parameterless constructor, each
 * construction supplies a SettingsType, which Read and Write carry as one Int32 after the base
 * fields.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    public class GetInStoreSettingsRequest : RequestBase
    {
        [Newtonsoft.Json.JsonConstructor]
        public GetInStoreSettingsRequest(int settingsType)
        {
            this.SettingsType = settingsType;
        }

        public int SettingsType { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.SettingsType = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(this.SettingsType);
        }
    }
}
