/*
 * Gives validators the node settings under check and the known content, image and location ids. It
 * also offers id checks per data type and keyed lookup by integer id through a caller-chosen
 * collection selector.
 */
using System;
using System.Collections.Generic;
using Pos.Settings.Typing;

namespace Pos.Settings.Validation
{
    public interface IValidationContext
    {
        IEnumerable<Guid> ContentIds { get; }

        IEnumerable<int> ImageIds { get; }

        IEnumerable<Guid> LocationIds { get; }

        NodeSettings NodeSettings { get; }

        T GetKeyedSettingsObject<T>(Func<NodeSettings, IList<T>> getSettingsCollection, int id, bool returnDeletedObject = false)
            where T : KeyedSettingsObject;

        bool ValidateGuid(DataType dataType, Guid id);

        bool ValidateInt32Id(DataType dataType, int id);
    }
}
