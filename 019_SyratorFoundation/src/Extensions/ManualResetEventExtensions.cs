/*
 * Closes and then disposes a ManualResetEvent, and does nothing when given null.
 */
using System.Threading;
namespace Syrator.Foundation.Extensions
{
	public static class ManualResetEventExtensions
	{
		public static void DisposeCorrectly(this ManualResetEvent manualResetEvent)
		{
			if (manualResetEvent != default(ManualResetEvent))
			{
				manualResetEvent.Close();
				manualResetEvent.Dispose();
			}
		}
	}
}
