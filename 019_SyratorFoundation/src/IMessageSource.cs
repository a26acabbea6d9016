/*
 * Identifies a message source by id, name and group ids.
 */
using System;
using System.Collections.Generic;

namespace Syrator.Foundation
{
    public interface IMessageSource
    {
        HashSet<Guid> GroupIds { get; }
        Guid Id { get; }
        string Name { get; }
    }
}
