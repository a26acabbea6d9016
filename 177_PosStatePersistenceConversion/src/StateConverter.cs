/*
 * Base class for converters that rebuild an old-format event from its XML. MaxVersion is the
 * highest format version, inclusive, for which StateConversionManager hands an event to the
 * converter.
 */
using Pos.State.Events;

namespace Pos.State.Persistence.Conversion
{
    internal abstract class StateConverter
    {
        private readonly decimal _maxVersion;

        internal abstract EventBase Execute(string xml, string rootName, decimal version);

        internal decimal MaxVersion
        {
            get
            {
                return _maxVersion;
            }
        }

        protected StateConverter(decimal maxVersion)
        {
            _maxVersion = maxVersion;
        }
    }
}
