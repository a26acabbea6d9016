/*
 * Defines the send operation that the factory casts each created provider to.
 */
namespace Syrator.Sms
{
    public interface ISendSms
    {
        void Send(string phoneNumber, string text, string smsId);
    }
}
