/*
 * Puts one non-order into Kinesis, returning a success flag and exception.
 */
using System;
using System.Threading.Tasks;

namespace Par.DalneTo.TerminalComponents
{
   interface INonOrderDataPublisher
   {
      Task<(bool success, Exception exception)> PutKinesisRecordAsync(OutgoingNonOrder nonOrder);
   }
}
