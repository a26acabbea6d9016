/*
 * Serializable criteria type that adds no members to ReportCriteriaBase.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class SkimDetailCriteria : ReportCriteriaBase
    {
    }
}
