/*
 * Pairs one job id with the keyed settings base. Read and Write handle the base fields first and
 * then the id as one 32-bit integer, and LaborGroup stores a list of these entries with
 * ReadObject/WriteObject.
 */
namespace Pos.Settings
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class LaborGroupJob : KeyedSettingsObject
    {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int JobId
        {
            get
            {
                return _jobId;
            }
            set
            {
                SetProperty(ref _jobId, value, "JobId");
            }
        }
        private int _jobId;
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            _jobId = reader.ReadInt32();
        }

        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_jobId);
        }
    }
}
