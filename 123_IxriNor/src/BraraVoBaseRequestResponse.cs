namespace IxriNor
{
    /// <summary>
    /// Shared by all simulator messages; each derived message may append its own fields via
    /// GetAuxiliaryFields.
    /// </summary>
    public abstract class BraraVoBaseRequestResponse
    {
        public string       APPID       { get; set; }
        public string       CCTID       { get; set; }
        public string       POSID       { get; set; }

        /// <summary>
        /// Override to add fields; the base returns origXML unchanged, including null.
        /// </summary>
        public virtual string GetAuxiliaryFields(string origXML)
        {
            // The default will return the orig XML (no modifications)
            return origXML;
        }
    }
}
