/*
 * Requests one sound by ID. SoundId has only a getter, so it is set by the JSON constructor or by
 * Read, which takes it as the one Int32 following the base fields.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    public class GetSoundRequest : RequestBase
    {
        private int _soundId;
        public int SoundId
        {
            get { return _soundId; }
        }

        public GetSoundRequest()
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public GetSoundRequest(int soundId)
        {
            _soundId = soundId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _soundId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_soundId);
        }
    }
}
