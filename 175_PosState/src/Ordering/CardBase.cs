/*
 * Holds a payment card's number, expiration and two track strings, which the JSON constructor or
 * code in the same assembly (through the internal setters) can set; HasTrackData tells callers
 * whether either track was captured.
 */
namespace Pos.State.Ordering
{
    using System;

    public abstract class CardBase
    {
        private string _expiration;
        private string _number;
        private string _track1;
        private string _track2;

        protected CardBase()
        {
        }

        /// <summary>
        /// Json.NET uses this constructor when deserializing and matches parameter names to the
        /// JSON properties.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        protected CardBase(string number, string expiration, string track1, string track2)
        {
            _number = number;
            _expiration = expiration;
            _track1 = track1;
            _track2 = track2;
        }

        public string Expiration
        {
            get { return _expiration; }
            internal set { _expiration = value; }
        }


        public string Number
        {
            get { return _number; }
            internal set { _number = value; }
        }

        public string Track1
        {
            get { return _track1; }
            internal set { _track1 = value; }
        }

        public string Track2
        {
            get { return _track2; }
            internal set { _track2 = value; }
        }

        /// <summary>
        /// True when at least one track is non-empty; if both are null or empty, the result is
        /// false.
        /// </summary>
        public bool HasTrackData()
        {
            return !String.IsNullOrEmpty(_track1) || !String.IsNullOrEmpty(_track2);
        }
    }
}
