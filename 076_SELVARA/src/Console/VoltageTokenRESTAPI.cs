/*
 * Declares plain data types for a tokenization REST exchange: a protect request, its response, an
 * error body and a bad-data entry. They are nested inside a class with no state and an empty
 * constructor. None of them runs any logic, and each property simply reads or writes its private
 * field. Property names are lowercase and must stay spelled as they are wherever they are matched
 * by name.
 */
using System;
using System.Collections.Generic;

namespace SELVARA.Console
{
    #region REST API
    public class VoltageTokenRESTAPI
    {
        public VoltageTokenRESTAPI()
        {
        }
        /// <summary>
        /// Request shape: a format name, an array of data values, a namespace and a bad-data flag.
        /// </summary>
        public class ProtectRequestType
        {

            private string formatField;

            /// <summary>
            /// Starts as null; a request sent without setting it carries no data array.
            /// </summary>
            private string[] dataField;

            private string primaryNamespaceField;

            /// <summary>
            /// A bool field defaults to false, so bad data is not accepted unless the caller sets
            /// it.
            /// </summary>
            private bool acceptBadDataField;

            public string format
            {
                get
                {
                    return this.formatField;
                }
                set
                {
                    this.formatField = value;
                }
            }

            public string[] data
            {
                get
                {
                    return this.dataField;
                }
                set
                {
                    this.dataField = value;
                }
            }

            public string primaryNamespace
            {
                get
                {
                    return this.primaryNamespaceField;
                }
                set
                {
                    this.primaryNamespaceField = value;
                }
            }

            public bool acceptBadData
            {
                get
                {
                    return this.acceptBadDataField;
                }
                set
                {
                    this.acceptBadDataField = value;
                }
            }
        }

        /// <summary>
        /// Response shape: a count of bad entries, their indices, and the returned values.
        /// </summary>
        public class ProtectResponseType
        {

            /// <summary>
            /// Nothing ties this count to badDataIndices, so the two can disagree if the sender or
            /// the caller sets them separately.
            /// </summary>
            private int badDataCountField;

            private System.Collections.Generic.List<int> badDataIndicesField;

            /// <summary>
            /// The elements are typed as object, so each one may hold any value. Readers must check
            /// or cast each element before use.
            /// </summary>
            private System.Collections.Generic.List<object> dataField;

            public int badDataCount
            {
                get
                {
                    return this.badDataCountField;
                }
                set
                {
                    this.badDataCountField = value;
                }
            }

            public System.Collections.Generic.List<int> badDataIndices
            {
                get
                {
                    return this.badDataIndicesField;
                }
                set
                {
                    this.badDataIndicesField = value;
                }
            }

            public System.Collections.Generic.List<object> data
            {
                get
                {
                    return this.dataField;
                }
                set
                {
                    this.dataField = value;
                }
            }
        }

        /// <summary>
        /// Error body: a numeric code, a message, and the index of the data item involved.
        /// </summary>
        public class ResponseErrorType
        {

            private int codeField;

            private string messageField;

            /// <summary>
            /// An unset int stays 0, which cannot be told apart from a real index of the first
            /// item.
            /// </summary>
            private int dataIndexField;

            public int code
            {
                get
                {
                    return this.codeField;
                }
                set
                {
                    this.codeField = value;
                }
            }

            public string message
            {
                get
                {
                    return this.messageField;
                }
                set
                {
                    this.messageField = value;
                }
            }

            public int dataIndex
            {
                get
                {
                    return this.dataIndexField;
                }
                set
                {
                    this.dataIndexField = value;
                }
            }
        }

        /// <summary>
        /// Describes one rejected input: its error code, message and the skipped value.
        /// </summary>
        public class BadDataType
        {

            /// <summary>
            /// Like the other int members, this defaults to 0 when never set.
            /// </summary>
            private int errorCodeField;

            private string errorMessageField;

            /// <summary>
            /// Kept as a string, unlike the object-typed response data list.
            /// </summary>
            private string skippedDataField;

            public int errorCode
            {
                get
                {
                    return this.errorCodeField;
                }
                set
                {
                    this.errorCodeField = value;
                }
            }

            public string errorMessage
            {
                get
                {
                    return this.errorMessageField;
                }
                set
                {
                    this.errorMessageField = value;
                }
            }

            public string skippedData
            {
                get
                {
                    return this.skippedDataField;
                }
                set
                {
                    this.skippedDataField = value;
                }
            }
        }
    }
    #endregion
}
