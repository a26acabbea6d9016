/*
 * Pairs a string key with a string value, both of which can be set.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface ITag
    {
        string Key { get; set; }
        string Value { get; set; }
    }
}
