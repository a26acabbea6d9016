/*
 * A named set of Guids; duplicates collapse and order is not guaranteed.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
    public class TargetsCollection : HashSet<Guid>
    {
    }
}
