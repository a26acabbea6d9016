using Syrator;
using System;
using System.Threading;

namespace Syrator.Hardware
{
    public class CallerIdData
    {
        private string _callerName;

        /// <summary>
        /// Name of caller for a given incoming call.
        /// </summary>
        public string CallerName 
        { 
            get
            {
                return _callerName;
            }
            set
            {
                // Names are stored in title case under the current culture, e.g. "JOE SMITH"
                // becomes "Joe Smith"; null and empty are stored as given.
                _callerName = value;
                if (!string.IsNullOrEmpty(_callerName))
                {
                    //we want to make sure that caller names are in title case
                    _callerName = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(_callerName.ToLower());
                }
            }
        }

        /// <summary>
        /// Kind of event that this structure represents.  Approprate fields will be
        /// populated based on event type (i.e CallId or port status).
        /// </summary>
        public CallerIdEventType EventType { get; set; }

        /// <summary>
        /// Line port number that this information represents.
        /// </summary>
        public int LineNumber { get; set; }

        /// <summary>
        /// Flips the first and last name around.
        /// </summary>
        public string CallerNameReversed
        {
            get
            {
                //we need to split the name into two parts to swap them around
                string callerName = CallerName;
                // Moves the last word to the front, e.g. "Joe Smith" becomes "Smith Joe".
                if (!string.IsNullOrEmpty(callerName))
                {
                    //see if we have a two part name
                    string[] names = callerName.Split(' ');

                    //valid name and last name has more than 2 characters too
                    if ((names.Length > 1) && (names[names.Length -1].Length > 2))
                    {
                        callerName = names[names.Length - 1];   //get the last name first
                        for (int i  = 0; i < names.Length - 1; i++)
                        {
                            callerName = callerName + " " + names[i];   //append the rest of the name, in order
                        }
                    }
                }
                return callerName;
            }
        }

        /// <summary>
        /// Customer Id (phone number) of caller on a given line.
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Status of the phone line that represents on/off hook etc.
        /// </summary>
        public PhoneLineStatusCode Status { get; set; }
    }
}
