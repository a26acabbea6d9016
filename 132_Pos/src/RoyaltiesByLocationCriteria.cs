/*
 * Report criteria type that declares no members beyond its base class.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [XmlSerialize]
    [XmlSerializeIgnore]
    [Serializable]
    public class RoyaltiesByLocationCriteria : ReportCriteriaBase
    {
    }
}
