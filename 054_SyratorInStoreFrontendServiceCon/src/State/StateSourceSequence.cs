/*
 * Pairs an event source with a sequence number; the two-argument constructor takes source first,
 * then sequence.
 */
namespace Syrator.InStoreFrontendService.Contracts.State
{
	public class StateSourceSequence
	{
		public int Sequence { get; set; }
		public int Source { get; set; }

		public StateSourceSequence()
		{
		}

		public StateSourceSequence(int source, int sequence)
		{
			Sequence = sequence;
			Source = source;
		}
	}
}
