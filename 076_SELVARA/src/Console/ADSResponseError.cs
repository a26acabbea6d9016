/*
 * Holds a response's error details as three plain strings (HTTP status code, message and
 * correlation data), each read and written through a property over its own private field, with no
 * validation.
 */
using System;

namespace SELVARA.Console
{
    public class ADSResponseError
    {
        //Fields
        private string httpErrorStatusCodeField;
        private string errorMessageField;
        private string correlationDataField;

        //Properties
        public string httpErrorStatusCode
        {
            // The status code is stored as text and never parsed, so any string, null included, is
            // accepted.
            get { return httpErrorStatusCodeField; }
            set { httpErrorStatusCodeField = value; }
        }

        public string errorMessage
        {
            get { return errorMessageField; }
            set { errorMessageField = value; }
        }

        public string correlationData
        {
            get { return correlationDataField; }
            set { correlationDataField = value; }
        }
    }
}
