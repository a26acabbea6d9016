/*
 * One key and value pair; AdditionalTags converts lists of these to and from dictionaries.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model
{
    public class Tag : ITag
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
