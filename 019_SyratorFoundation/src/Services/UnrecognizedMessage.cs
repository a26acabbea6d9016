/*
 * A class with no members beyond a parameterless constructor.
 */
namespace Syrator.Foundation.Services
{
	public class UnrecognizedMessage
	{
        public UnrecognizedMessage()
        {
        }
    }
}
