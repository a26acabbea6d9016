/*
 * Kinds of product; Unknown is zero, so it is the default value.
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    [Serializable]
    public enum ProductType
    {
        Unknown = 0,
        Pos = 1,
        Maintenance = 2
    }
}
