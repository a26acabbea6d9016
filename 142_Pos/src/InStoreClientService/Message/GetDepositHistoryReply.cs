/*
 * Holds a deposit history and a user list and serializes both as nested objects, history first.
 * The explicit ISerialize members only forward to the protected virtual Read and Write, so a
 * subclass can extend the format by overriding those and calling the base versions.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Pos.Global.Security;
    using Pos.Historical;
    using Newtonsoft.Json;

    public class GetDepositHistoryReply : ISerialize
    {
        public DepositHistories History { get; set; }

        public UserInfoList Users { get; set; }

        /// <summary>
        /// Both collections start empty rather than null, so callers can use a fresh reply without
        /// null checks. Read later replaces both.
        /// </summary>
        [JsonConstructor]
        public GetDepositHistoryReply()
        {
            History = new DepositHistories();
            Users = new UserInfoList();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteObject(History);
            writer.WriteObject(Users);
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IReader reader)
        {
            History = reader.ReadObject<DepositHistories>();
            Users = reader.ReadObject<UserInfoList>();
        }
    }
}
