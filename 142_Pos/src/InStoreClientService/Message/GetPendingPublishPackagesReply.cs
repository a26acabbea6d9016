/*
 * Returns a list of changeset packages, written as an Int32 count followed by each package object.
 * Read uses that count both to presize the new list and to bound the loop.
 */
using ChangesetService.Contracts.ChangesetPackage;
using Syrator.Foundation;
using System.Collections.Generic;
using System.Linq;

namespace Pos.InStoreClientService.Message
{
    public class GetPendingPublishPackagesReply : ISerialize
    {
        public List<ChangesetPackage> ChangesetPackages { get; private set; }

        public GetPendingPublishPackagesReply()
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public GetPendingPublishPackagesReply(IEnumerable<ChangesetPackage> changesetPackages)
        {
            // ToList copies the sequence into a new list, so later changes to the caller's
            // collection do not reach the reply.
            ChangesetPackages = changesetPackages.ToList();
        }

        void ISerialize.Read(IReader reader)
        {
            int length = reader.ReadInt32();
            // Replaces any earlier list. For example, a count of 2 yields a list of exactly two
            // packages, in the order they were written.
            this.ChangesetPackages = new List<ChangesetPackage>(length);
            for (int index = 0; index < length; index++)
            {
                ChangesetPackage changesetPackage = reader.ReadObject<ChangesetPackage>();
                this.ChangesetPackages.Add(changesetPackage);
            }
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.ChangesetPackages.Count);
            foreach (ChangesetPackage changesetPackage in this.ChangesetPackages)
            {
                writer.WriteObject(changesetPackage);
            }
        }
    }
}
