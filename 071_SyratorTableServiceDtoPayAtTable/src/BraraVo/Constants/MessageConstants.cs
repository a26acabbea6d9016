/*
 * Holds the shared "Not Set" display string.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Constants
{
    public class MessageConstants
    {
        public const string NotSet = "Not Set";
    }
}
