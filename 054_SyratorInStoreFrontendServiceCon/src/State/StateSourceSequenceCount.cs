/*
 * Extends a source and sequence pair with a count; its only constructor takes source, sequence and
 * count in that order.
 */
namespace Syrator.InStoreFrontendService.Contracts.State
{
	public class StateSourceSequenceCount : StateSourceSequence
	{
		public int Count { get; set; }

		public StateSourceSequenceCount(int source, int sequence, int count) : base(source, sequence)
		{
			Count = count;
			Sequence = sequence;
			Source = source;
		}
	}
}
