/*
 * Records a business date plus three sets of source sequences (processed, ignored and unprocessed)
 * and moves them through JSON or through a binary reader and writer. The properties have private
 * setters, so values arrive only through a constructor or Read. The parameterless constructor
 * leaves the sequence sets null and the date at DateTime's default.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Data;
using System;

namespace Pos.State.Processing
{
    public class StateSignature : Syrator.Foundation.ISerialize
    {
        public DateTime BusinessDate { get; private set; }
        public StateSourceSequences IgnoredSequences { get; private set; }
        public StateSourceSequences Sequences { get; private set; }
        public StateSourceSequences UnprocessedSequences { get; private set; }

        public StateSignature()
        {
        }

        /// <summary>
        /// Json.NET matches these parameters to properties by name, so their order here does not
        /// need to match the binary layout.
        /// </summary>
        [JsonConstructor]
        public StateSignature(
            DateTime businessDate,
            StateSourceSequences sequences,
            StateSourceSequences ignoredSequences,
            StateSourceSequences unprocessedSequences)
        {
            BusinessDate = businessDate;
            IgnoredSequences = ignoredSequences;
            Sequences = sequences;
            UnprocessedSequences = unprocessedSequences;
        }

        void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            // Read must consume fields in exactly the order Write emits them: date, ignored,
            // processed, then unprocessed. Swapping two of them would load each set into the wrong
            // property.
            BusinessDate = reader.ReadDateTime();
            IgnoredSequences = reader.ReadObject<StateSourceSequences>();
            Sequences = reader.ReadObject<StateSourceSequences>();
            UnprocessedSequences = reader.ReadObject<StateSourceSequences>();
        }

        void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteDateTime(BusinessDate);
            writer.WriteObject(IgnoredSequences);
            writer.WriteObject(Sequences);
            writer.WriteObject(UnprocessedSequences);
        }
    }
}
