/*
 * Base for stored records. DataType is fixed by each subclass's constructor and serialised by
 * name. CreateId and CreateSortKey give the pair of keys that address a record.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Syrator.UpgradeService.Common.Models
{
    public abstract class UpgradeServiceModel
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public DataType DataType { get; }

        public abstract string CreateId();
        public abstract string CreateSortKey();

        protected UpgradeServiceModel(DataType dataType)
        {
            DataType = dataType;
        }
    }
}
