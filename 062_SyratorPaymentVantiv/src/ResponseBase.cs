namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// A response base.
    /// </summary>
    public class ResponseBase
    {
        /// <summary>
        /// The response group data for this response
        /// </summary>
        protected Vantiv610.Response.ResponseGroupData GroupData
        {
            get { return _groupData; }
        }
        /// <summary>
        /// Always created, so GroupData is never null even when the reply has no group data.
        /// </summary>
        private readonly Vantiv610.Response.ResponseGroupData _groupData = new Vantiv610.Response.ResponseGroupData();

        protected ResponseBase()
        {
        }

        /// <summary>
        /// Create a new ResponseBase object based off of the response string.
        /// </summary>
        /// <param name="response">The response string from vantiv.</param>
        protected ResponseBase(string response)
        {
            // Group data starts after the first record separator. Without one, GroupData stays
            // empty.
            int groupDataPosition = response.IndexOf(Define.GroupDataRecordSeparator);

            if (groupDataPosition != -1)
            {
                // Each group is split on the group separator. Blank pieces, such as the one after
                // a trailing separator, are skipped below.
                string[] groups = response.Substring(groupDataPosition + 1).Split(new[] { Define.GroupDataGroupSeparator });

                foreach (string groupData in groups)
                {
                    if (!string.IsNullOrWhiteSpace(groupData))
                    {
                        // The first four characters are the group ID, so every non-blank group
                        // must have at least four. Unknown IDs are ignored. A repeated ID replaces
                        // the earlier value.
                        switch (groupData.Substring(0, 4))
                        {
                            case "R007":
                                _groupData.AdditonalAmounts = new AdditonalAmounts(groupData.Substring(4));
                                break;

                            case "R008":
                                _groupData.OriginalAuthorizationRetrievalReferenceNumber = groupData.Substring(4);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the message type identifier.
        /// </summary>
        public string MessageTypeIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the bit map type.
        /// </summary>
        public string BitMapType { get; set; }

        /// <summary>
        /// Gets or sets the system trace audit number.
        /// </summary>
        public string SystemTraceAuditNumber { get; set; }
    }
}
