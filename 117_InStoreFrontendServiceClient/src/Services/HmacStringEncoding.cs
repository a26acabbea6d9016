/*
 * Gives UTF-8 bytes for all hashed and signed text, kept in one place so every step encodes text
 * the same way.
 */
using System.Text;

namespace InStoreFrontendService.Client.Services
{
    public static class HmacStringEncoding
    {
        public static byte[] GetBytes(string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }
    }
}
