/*
 * Lets a type carry an open list of extra Tag key/value entries, which can hold data that has no
 * named property of its own.
 */
using System.Collections.Generic;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface IAdditionalTags
    {
        List<Tag> Tags { get; set; }
    }
}
