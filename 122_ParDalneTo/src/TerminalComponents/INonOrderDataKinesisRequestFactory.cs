/*
 * Builds a Kinesis PutRecordRequest from one outgoing non-order record.
 */
using Amazon.Kinesis.Model;

namespace Par.DalneTo.TerminalComponents
{
   interface INonOrderDataKinesisRequestFactory
   {
      PutRecordRequest CreateRequest(OutgoingNonOrder outgoingNonOrder);
   }
}
