/*
 * Holds one decoded message field as a plain record with public, mutable members: its name, value
 * text, offsets into the source, and several output forms.
 */
namespace SELVARA.Console
{
     public class DecodedField {
        #region Members
        public string FieldName;
        public string FieldData;
        public string OriginalContent;
        public int StartOffsetField;
        public int StartOffsetData;
        public int EndOffset;
        public int IsoBitNumber;
        public string FID_Id;
        public bool inOutput;
        public string OutputString;
        public string llVarLength;
        public string isoFormattedOutputString;
        public string FieldName2;
        public int header_length;
        public string format_type;
        #endregion

        public DecodedField(){ }

        /// <summary>
        /// Fills only the end offset, data start offset, name and data. Every other member keeps
        /// its default: null strings, zero ints and a false flag.
        /// </summary>
        public DecodedField( int eOffset, int sOffsetData, string fieldName, string fieldData )
        {
            EndOffset = eOffset;
            StartOffsetData = sOffsetData;
            FieldName = fieldName;
            FieldData = fieldData;
        }
     }
  
}
