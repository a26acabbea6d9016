/*
 * Holds the node settings being checked and the sets of known content, image, location and sound
 * ids, and answers whether a referenced id exists. Guid ids are looked up only in the content and
 * location sets. Int ids for images and sounds are looked up in their sets, and every other data
 * type goes through a NodeSettingsLookup built over the same NodeSettings. Validators share one
 * context and call ValidateGuid, ValidateInt32Id or GetKeyedSettingsObject to resolve references.
 */
using Pos.Settings.Typing;
using Pos.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Pos.Settings.Validation
{
    public class ValidationContext : IValidationContext
    {
        /// <summary>
        /// Each id set is built once in the constructor from the caller's sequence, so duplicates
        /// collapse and Contains is a hash lookup.
        /// </summary>
        private readonly HashSet<Guid> _contentIds;
        private readonly HashSet<int> _imageIds;
        private readonly HashSet<Guid> _locationIds;
        private readonly NodeSettings _nodeSettings;
        private readonly NodeSettingsLookup _nodeSettingsLookup;
        private readonly HashSet<int> _soundIds;

        public IEnumerable<Guid> ContentIds
        {
            get { return _contentIds; }
        }

        public IEnumerable<int> ImageIds
        {
            get { return _imageIds; }
        }

        public IEnumerable<Guid> LocationIds
        {
            get { return _locationIds; }
        }

        public NodeSettings NodeSettings
        {
            get { return _nodeSettings; }
        }

        public IEnumerable<int> SoundIds
        {
            get { return _soundIds; }
        }

        public ValidationContext(NodeSettings nodeSettings, IEnumerable<Guid> contentIds, IEnumerable<int> imageIds, IEnumerable<Guid> locationIds, IEnumerable<int> soundIds)
        {
            _nodeSettings = Guard.ArgumentNotNull(nodeSettings, "nodeSettings");
            // The HashSet constructor copies the sequence, so later changes to the caller's
            // collection don't change what this context accepts.
            _contentIds = new HashSet<Guid>(Guard.ArgumentNotNull(contentIds, "contentIds"));
            _imageIds = new HashSet<int>(Guard.ArgumentNotNull(imageIds, "imageIds"));
            _locationIds = new HashSet<Guid>(Guard.ArgumentNotNull(locationIds, "locationIds"));
            _soundIds = new HashSet<int>(Guard.ArgumentNotNull(soundIds, "soundIds"));

            // The lookup is built once, after _nodeSettings is assigned, and reads that same
            // settings object.
            _nodeSettingsLookup = new NodeSettingsLookup(_nodeSettings);
        }

        /// <summary>
        /// The selector picks the collection to search, for example ns =&gt; ns.Printers. Deleted
        /// objects are returned only when returnDeletedObject is true.
        /// </summary>
        public T GetKeyedSettingsObject<T>(Func<NodeSettings, IList<T>> getSettingsCollection, int id, bool returnDeletedObject = false) where T : KeyedSettingsObject
        {
            return _nodeSettingsLookup.GetKeyedSettingsObject<T>(getSettingsCollection, id, returnDeletedObject);
        }

        /// <summary>
        /// Only Content and Location can be checked here; any other data type throws
        /// ArgumentOutOfRangeException rather than returning false.
        /// </summary>
        public bool ValidateGuid(DataType dataType, Guid id)
        {
            switch (dataType)
            {
                case DataType.Content:
                    return _contentIds.Contains(id);

                case DataType.Location:
                    return _locationIds.Contains(id);

                default:
                    throw new ArgumentOutOfRangeException("dataType");
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is a simple 'dispatch' method with many cases that is unlikely to become more complex as more types are supported.")]
        public bool ValidateInt32Id(DataType dataType, int id)
        {
            switch (dataType)
            {
                case DataType.Image:
                    return _imageIds.Contains(id);

                case DataType.Sound:
                    return _soundIds.Contains(id);

                default:
                    // Data types with no matching collection in the node settings come back as
                    // null and are reported as not found.
                    IList settingsCollection = _nodeSettingsLookup.GetSettingsCollection(dataType);

                    if (settingsCollection == null)
                    {
                        return false;
                    }

                    // The lookup is asked not to return deleted objects, so an id that points at a
                    // deleted object counts as missing.
                    var keyedSettingsObject = _nodeSettingsLookup.GetKeyedSettingsObject(settingsCollection, id, false);

                    // Special case where 0 represents an object that was intentionally deleted so don't check for it
                    if (dataType == DataType.Discount && id == 0)
                    {
                        return true;
                    }

                    // For example, Discount with id 0 returns true even when no discount has that
                    // id, while Discount with id 5 returns true only if the lookup found it.
                    return keyedSettingsObject != null;
            }
        }
    }
}
