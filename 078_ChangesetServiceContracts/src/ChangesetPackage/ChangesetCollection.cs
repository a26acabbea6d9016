/*
 * Maps each changeset id, kept in ascending order, to its Changeset body, where a null value marks
 * an id whose body is not loaded yet. Ids are normally added with null bodies, and bodies are
 * fetched on demand through a resolver delegate set with AssignDataResolver. AsChangesets is the
 * central path: it works out which ids still need fetching, calls the resolver with them in
 * ascending order, merges the results with bodies already held, and stamps each body and its items
 * with the id. GetChangeset and AsSingleChangeset build on it. The resolver is not serialized, but
 * Clone copies it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace ChangesetService.Contracts.ChangesetPackage
{
	[Serializable]
	[DataContract]
	public class ChangesetCollection : SortedList<int, Changeset>, ISerialize
	{
        /// <summary>
        /// Empty Constructor
        /// </summary>
        public ChangesetCollection() { }

		/// <summary>
		/// Rejects null, empty or any non-positive id up front; Int32.MaxValue passes here but Add
		/// rejects it.
		/// </summary>
		public ChangesetCollection(int[] changesetIdList)
		{
			if (changesetIdList == null || changesetIdList.Length == 0)
				throw new ArgumentException("Changesets list must contain atleast a single element.");

			if (changesetIdList.Any(c => c <= 0))
				throw new ArgumentException($"Changesets list can not contain an Empty element, or an out of range Id (valid range is 1 to {Int32.MaxValue - 1}).");

			// Each id goes in with a null body; a repeated id makes SortedList.Add throw
			// ArgumentException.
			changesetIdList.ToList().ForEach(c => Add(c));
		}

		public void Add(int changesetId)
        {
		    if (changesetId <= 0 || changesetId == Int32.MaxValue)
                throw new ArgumentOutOfRangeException($"Changeset Id ({changesetId}) is out of range (valid range is 1 to {Int32.MaxValue-1}).");

            // Null marks the body as not loaded yet, so AsChangesets will ask the resolver for it.
            base.Add(changesetId, null);
        }

        /// <summary>
        /// Kept out of both data contract and binary serialization, so a deserialized collection
        /// has no resolver until AssignDataResolver is called again.
        /// </summary>
        [IgnoreDataMember]
        [NonSerialized]
        private Func<int[], IEnumerable<Changeset>> dataResolver;

        public void AssignDataResolver(Func<int[], IEnumerable<Changeset>> resolver)
        {
            this.dataResolver = resolver ?? throw new ArgumentNullException(nameof(ChangesetCollection) + " DataResolver");
        }

        public List<int> GetChangesetIds()
	    {
	        return Keys.ToList();
	    }

        public Changeset GetChangeset(int changesetId)
        {
            // The indexer throws KeyNotFoundException for an id not in the collection; a present
            // id with a null body is fetched alone through AsChangesets, and the result is
            // returned without being stored back.
            var changeset = this[changesetId];

            if (changeset == null)
            {
                var changesets = (this.AsChangesets(restrictToChangesetId: changesetId));

                if (changesets == null)
                    return null;

                changeset = changesets.FirstOrDefault();
            }
            return changeset;
        }

        public Changeset AsSingleChangeset(ChangesetCollection[] excludeProcessedCollections)
	    {
	        // Excludes every id held by any of the given collections, each id once.
	        return AsSingleChangeset(excludeProcessedCollections.SelectMany(c => c.Keys).Distinct().ToArray());
	    }

		public Changeset AsSingleChangeset(int[] excludeChangesetIdList = null)
		{
		    // Concatenates the items of all non-excluded changesets in ascending id order. Version
		    // is replaced whenever the running value is 0 or larger than the next one, so versions
		    // 5, 3, 7 on a unified changeset starting at 0 end as 3.
		    var unifiedChangeset = new Changeset();
            foreach (var changeset in AsChangesets(excludeChangesetIdList))
		    {
                unifiedChangeset.Items.AddRange(changeset.Items);
                unifiedChangeset.Version = (unifiedChangeset.Version > changeset.Version || unifiedChangeset.Version == 0) 
                        ? changeset.Version 
                        : unifiedChangeset.Version;
		    }

		    return unifiedChangeset;
		}

        /// <summary>
        /// Lazy iterator, so nothing runs and no exception surfaces until it is enumerated. It
        /// yields bodies paired with ids, skipping excluded ids, and fetches through the resolver
        /// only what is missing.
        /// </summary>
        public IEnumerable<Changeset> AsChangesets(int[] excludeChangesetIdList = null, int? restrictToChangesetId = null)
		{
		    int[] listToFetch;

            // A restricting id takes precedence over exclusions and is always sent to the
            // resolver, even if its body is already loaded.
            if (restrictToChangesetId.HasValue)
		        listToFetch = new []{ restrictToChangesetId.Value };
		    else if (excludeChangesetIdList != null)
                listToFetch = this.Where(i => i.Value == null && !excludeChangesetIdList.Contains(i.Key)).Select(i => i.Key).ToArray();
		    else
		        listToFetch = this.Where(i => i.Value == null).Select(i => i.Key).ToArray();

            IEnumerable<Changeset> toReturn = null;
            // Nothing is missing, so the stored bodies are returned as they are; keys and values
            // both come out in the SortedList's ascending order, which keeps them paired by
            // position.
            if (listToFetch.Length == 0 && excludeChangesetIdList != null)
            {
                listToFetch = this.Where(i => !excludeChangesetIdList.Contains(i.Key)).Select(i => i.Key).OrderBy(i => i).ToArray();
                toReturn = this.Where(i => !excludeChangesetIdList.Contains(i.Key)).Select(i => i.Value);
            }
            else if (listToFetch.Length == 0)
	        {
                listToFetch = this.Select(i => i.Key).OrderBy(i => i).ToArray();
                toReturn = this.Select(i => i.Value);
            }
            else
            {
                // The resolver gets the missing ids ascending, and its results are matched to
                // those ids by position, so it must return bodies in the same order.
                Array.Sort(listToFetch);
                    
                toReturn = this.dataResolver?.Invoke(listToFetch.OrderBy(i => i).ToArray());

                // Already-loaded bodies are merged with the fetched ones in ascending id order.
                if (!restrictToChangesetId.HasValue && toReturn != null)
                {
                    // Without a restriction, fetched and already-loaded bodies are merged. For
                    // example, ids 1 (loaded), 2 (null) and 3 (loaded) send only [2] to the
                    // resolver, then yield 1, 2 and 3 in order, with excluded ids dropped.
                    var fetchedById = listToFetch.Zip(toReturn, (k, cs) => new { k, cs }).ToDictionary(p => p.k, p => p.cs);
                    listToFetch = this.Where(i => (i.Value != null || fetchedById.ContainsKey(i.Key)) && (excludeChangesetIdList == null || !excludeChangesetIdList.Contains(i.Key))).Select(i => i.Key).ToArray();
                    toReturn = listToFetch.Select(k => fetchedById.TryGetValue(k, out var cs) ? cs : this[k]).ToList();
                }
            }

            // listToFetch and toReturn are parallel here; each body, and each of its items through
            // ParentChangesetId, takes the id at its own position.
            int fetchIndex = 0;
            foreach (var changeset in toReturn)
		    {
		        var id = listToFetch[fetchIndex++];

                changeset.SetChangesetId(id);

                changeset.Items?.ForEach(i => i.ParentChangesetId = id);

                yield return changeset;
            }
		}

		/// <summary>
		/// Shallow copy: bodies are shared references, and the resolver is carried over.
		/// </summary>
		public ChangesetCollection Clone()
        {
            var clone = new ChangesetCollection();
            foreach (var item in this)
                clone.Add(item.Key, item.Value);
            clone.dataResolver = this.dataResolver;
            return clone;
        }

        #region Overrides
        public override bool Equals(object obj)
        {
            var other = obj as ChangesetCollection;
            if (other == null)
                return false;

            // Equal when both hold the same ids with equal changeset bodies.
            return Count == other.Count && this.All(kv => other.TryGetValue(kv.Key, out var v) && object.Equals(kv.Value, v));
        }

        /// <summary>
        /// Seeds with Count (1 if empty), then XORs each key plus its running position and either
        /// the body's hash or a position-based value. For example, a single key 4 with a null body
        /// gives 1 ^ 4 = 5, then 5 ^ (1 - 1 + 1) = 4.
        /// </summary>
        public override int GetHashCode()
        {
            // http://stackoverflow.com/questions/113361/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
            // http://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-overriding-gethashcode
            int hash = Count.GetHashCode();
            if (hash == 0)
                hash = 1;

            int noId = 0;
            foreach (var key in Keys)
            {
                hash ^= (key > 0 ? key : noId) + noId++;

                var changeset = this[key];
                hash ^= changeset == null ? Count - noId + 1 : changeset.GetHashCode();
            }

            return hash;
        }
        #endregion

        #region ISerialize
        /// <summary>
        /// Adds onto existing entries through the two-argument Add, so ids are not range-checked
        /// and a repeated id throws.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var itemsCount = reader.ReadInt32();
            for (var i = 0; i < itemsCount; i++)
            {
                var key = reader.ReadInt32();
                // Null bodies round-trip as unloaded entries.
                var value = reader.ReadObjectNull<Changeset>();

                this.Add(key, value);
            }
        }

        /// <summary>
        /// Format is an Int32 count, then for each id in ascending order an Int32 id and a nullable
        /// Changeset; Read consumes the same order.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                var key = item.Key;
                writer.WriteInt32(key);

                var value = item.Value;
                writer.WriteObjectNull(value);
            }
        }
        #endregion
    }
}
