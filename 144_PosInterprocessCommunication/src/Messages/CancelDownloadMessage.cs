/*
 * Field-less message whose type alone conveys the cancel-download request.
 */
namespace Pos.InterprocessCommunication.Messages
{
    public class CancelDownloadMessage : InterprocessMessage
    {
    }
}
