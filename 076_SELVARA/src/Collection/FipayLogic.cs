/*
 * Parses fixed-width tag/length/value records out of strings and checks decoded FIPay records
 * against field rules loaded from XML. LTV_Field and TLV_Field split a string into a dictionary
 * keyed by tag; they differ in field order and in how the length prefix is encoded.
 * PacketValidator matches the incoming node id, decodes the packet bytes into a HashtableFIPay and
 * hands it to a FipayRecordValidator, which runs its field validators in array order and stops at
 * the first failure. XmlFileSerializable gives these classes save, load and reload-on-change, and
 * each subclass supplies a serializer that knows the derived validator types.
 */
using SELVARA.Console;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.IO;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using System.Xml.Serialization;

namespace SELVARA.Collection
{
    /// <summary>
    /// Record layout here is length first, then tag, then value, and the length counts the tag plus
    /// the value. Example with 2 length bytes and 1 tag byte: a length of 5 yields a 1-character
    /// tag and a 4-character value, and the next record starts 7 characters later.
    /// </summary>
    public class LTV_Field
    {
        /// <summary>
        /// Takes the tag width before the length width and passes each to the matching parameter of
        /// the full overload, always with BCD lengths.
        /// </summary>
        public static Dictionary<string, LTV_Field> Parse(string multiTlvFieldString, int numberOfTagBytes, int numberOfLengthBytes)
        {
            return Parse(multiTlvFieldString, numberOfLengthBytes, numberOfTagBytes, LENGTH_BYTES_FORMAT.BCD);
        }

        public enum LENGTH_BYTES_FORMAT
        {
            IntLowerRight,IntLowerLeft,BCD
        }

        public static Dictionary<string, LTV_Field> Parse(string multiTlvFieldString, int numberOfLengthBytes, int numberOfTagBytes, LENGTH_BYTES_FORMAT lengthBytesFormat)
        {
            Dictionary<string, LTV_Field> tlvDictionary = new Dictionary<string, LTV_Field>();
            int field_start_pos = 0;
            // Parsing stops once no more than a length prefix plus a tag remains, so a trailing
            // fragment is dropped; a record whose stated length runs past the end makes Substring
            // throw instead.
            while (multiTlvFieldString.Length - field_start_pos > numberOfLengthBytes + numberOfTagBytes)
            {
                LTV_Field tlvField = new LTV_Field();

                switch (lengthBytesFormat)
                {                    
                    case LENGTH_BYTES_FORMAT.BCD:
                        // The length characters are run through BaseRout.HexEncode and the result
                        // is read as a decimal integer, so int.Parse throws unless that text holds
                        // only decimal digits.
                        string lenStr = BaseRout.HexEncode(multiTlvFieldString.Substring(field_start_pos, numberOfLengthBytes));
                        tlvField.Length = int.Parse(lenStr);
                        break;
                    case LENGTH_BYTES_FORMAT.IntLowerRight:
                    case LENGTH_BYTES_FORMAT.IntLowerLeft:
                        // Only BCD is handled; either integer layout throws
                        // NotImplementedException on the first record.
                        throw new NotImplementedException(string.Format("Please implement convert from '{0}'.",lengthBytesFormat));
                }

                tlvField.Tag = multiTlvFieldString.Substring(field_start_pos + numberOfLengthBytes, numberOfTagBytes);
                tlvField.Value = multiTlvFieldString.Substring(field_start_pos + numberOfLengthBytes + numberOfTagBytes, tlvField.Length - numberOfTagBytes);
                // A repeated tag makes Dictionary.Add throw ArgumentException, discarding
                // everything parsed so far.
                tlvDictionary.Add(tlvField.Tag, tlvField);

                // Advance past the length prefix plus Length, which already covers the tag.
                field_start_pos = field_start_pos + tlvField.Length + numberOfLengthBytes;
            }
            return tlvDictionary;
        }

        public string Tag;
        public int Length;
        public string Value;
    }

    /// <summary>
    /// Record layout here is tag, then length, then value, with Length counting only the value.
    /// </summary>
    public class TLV_Field
    {
        /// <summary>
        /// Defaults to lowerRight, so the last length byte is the least significant.
        /// </summary>
        public static Dictionary<string, TLV_Field> Parse(string multiTlvFieldString, int numberOfTagBytes, int numberOfLengthBytes)
        {
            return Parse(multiTlvFieldString, numberOfTagBytes, numberOfLengthBytes, true);
        }

        public static Dictionary<string, TLV_Field> Parse(string multiTlvFieldString, int numberOfTagBytes, int numberOfLengthBytes, bool lowerRight)
        {
            Dictionary<string, TLV_Field> tlvDictionary = new Dictionary<string, TLV_Field>();
            int field_start_pos = 0;
            while (multiTlvFieldString.Length - field_start_pos > numberOfTagBytes + numberOfLengthBytes)
            {
                TLV_Field tlvField = new TLV_Field();
                tlvField.Tag = multiTlvFieldString.Substring(field_start_pos, numberOfTagBytes);
                // Length characters become ASCII bytes, one per character; characters above 127
                // come out as '?', so a binary length survives only when every byte is below 128.
                byte[] lenBytes = System.Text.Encoding.ASCII.GetBytes(multiTlvFieldString.Substring(field_start_pos + numberOfTagBytes, numberOfLengthBytes));
                if (lowerRight)
                {
                    // Reverses the bytes in place, swapping from both ends toward the middle, so a
                    // big-endian prefix becomes the order BitConverter reads on a little-endian
                    // machine. Example: chars 0x00 0x05 become 05 00, padding gives 05 00 00 00 =
                    // 5; without reversing the same prefix reads as 1280.
                    for (int i = 0; i < lenBytes.Length - i - 1; i++)
                    {
                        byte self = lenBytes[i];
                        lenBytes[i] = lenBytes[lenBytes.Length - i - 1];
                        lenBytes[lenBytes.Length - i - 1] = self;
                    }
                }

                // Zero bytes are appended to reach the four bytes ToInt32 needs; with more than
                // four length bytes only the first four are read.
                if (lenBytes.Length < 4)
                {
                    List<byte> lenBytesList = new List<byte>(lenBytes);
                    lenBytesList.AddRange(new byte[4 - lenBytes.Length]);
                    lenBytes = lenBytesList.ToArray();
                }
                tlvField.Length = BitConverter.ToInt32(lenBytes, 0);

                // A record whose stated length runs past the end ends parsing, keeping the records
                // already added.
                if (field_start_pos + numberOfTagBytes + numberOfLengthBytes + tlvField.Length > multiTlvFieldString.Length)
                {
                    break;
                }
                tlvField.Value = multiTlvFieldString.Substring(field_start_pos + numberOfTagBytes + numberOfLengthBytes, tlvField.Length);
                tlvDictionary.Add(tlvField.Tag, tlvField);

                field_start_pos += numberOfTagBytes + numberOfLengthBytes + tlvField.Length;
            }
            return tlvDictionary;
        }

        /// <summary>
        /// Same tag-length-value layout as Parse, but the length is decimal text read by
        /// BaseRout.atoi. Example with 2 tag and 3 length characters: "AB003xyzCD002qq" gives
        /// AB=xyz, then CD=qq starting at position 8.
        /// </summary>
        public static Dictionary<string, TLV_Field> Parse2(string multiTlvFieldString, int numberOfTagBytes, int numberOfLength)
        {
            Dictionary<string, TLV_Field> tlvDictionary = new Dictionary<string, TLV_Field>();
            int field_start_pos = 0;
            while (multiTlvFieldString.Length - field_start_pos > numberOfTagBytes + numberOfLength)
            {
                TLV_Field tlvField = new TLV_Field();
                tlvField.Tag = multiTlvFieldString.Substring(field_start_pos, numberOfTagBytes);
                int v_length = BaseRout.atoi(multiTlvFieldString.Substring(field_start_pos + numberOfTagBytes, numberOfLength), 0);
                tlvField.Length = v_length;

                if (field_start_pos + numberOfTagBytes + numberOfLength + tlvField.Length > multiTlvFieldString.Length)
                {
                    break;
                }
                tlvField.Value = multiTlvFieldString.Substring(field_start_pos + numberOfTagBytes + numberOfLength, tlvField.Length);
                tlvDictionary.Add(tlvField.Tag, tlvField);

                field_start_pos += numberOfTagBytes + numberOfLength + tlvField.Length;
            }
            return tlvDictionary;
        }

        /// <summary>
        /// Rebuilds the Parse2 layout in the dictionary's enumeration order. Each tag is
        /// right-padded but not cut to numberOfTagBytes, Length is zero-padded with format D plus
        /// numberOfLength, and the value is padded to the stored Length rather than its own length.
        /// Example with widths 2 and 3: tag AB, Length 3, value "xy" gives "AB003xy ".
        /// </summary>
        public static string ToString2(Dictionary<string, TLV_Field> tlvDictionary, int numberOfTagBytes, int numberOfLength)
        {
            StringBuilder sb = new StringBuilder();
            foreach (TLV_Field tlvField in tlvDictionary.Values)
            {
                sb.Append(tlvField.Tag.PadRight(numberOfTagBytes) + tlvField.Length.ToString("D" + numberOfLength) + tlvField.Value.PadRight(tlvField.Length));
            }
            return sb.ToString();
        }

        public string Tag;
        public int Length;
        public string Value;
    }

    /// <summary>
    /// Base validator; its Validate rejects every value, so only subclasses accept anything.
    /// </summary>
    public class FipayFieldValidator
    {
        [XmlIgnore]
        public FIPAY_ENUM Field;

        /// <summary>
        /// FieldName carries the enum to and from XML as a name, since Field itself is skipped by
        /// the serializer; an unknown or differently cased name makes Enum.Parse throw during load.
        /// </summary>
        [XmlAttribute]
        public string FieldName
        {
            get
            {
                return this.Field.ToString();
            }
            set
            {
                Field = (FIPAY_ENUM)Enum.Parse(typeof(FIPAY_ENUM), value);
            }
        }

        public virtual bool Validate(string fieldValue)
        {
            return false;
        }
    }

    public class FipayFieldAmountValidator : FipayFieldValidator
    {        
        /// <summary>
        /// Bounds default to the full decimal range, so an unconfigured validator accepts any value
        /// that parses.
        /// </summary>
        [XmlAttribute]
        public decimal Minimum = decimal.MinValue;

        [XmlAttribute]
        public decimal Maximum = decimal.MaxValue;

        public override bool Validate(string fieldValue)
        {
            bool success = false;
            decimal value = default(decimal);
            // Parsing uses the current culture; null or unparsable text fails, and both bounds are
            // inclusive, so Minimum=0 and Maximum=100 accept "100" and reject "100.01".
            if (decimal.TryParse(fieldValue, out value))
            {
                success = value >= this.Minimum && value <= this.Maximum;
            }
            return success;
        }

        public override string ToString()
        {
            return string.Format("FipayFieldAmountValidator, Minimum='{0}',Maximum='{1}'", this.Minimum, this.Maximum);
        }
    }

    public class FipayFieldRegExValidator : FipayFieldValidator
    {
        [XmlAttribute]
        public string RegEx;
        [XmlAttribute]
        public bool IgnoreCase = true;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances during load.
        /// </summary>
        public FipayFieldRegExValidator()
        {
        }

        public FipayFieldRegExValidator(FIPAY_ENUM field, string regEx)
        {
            this.Field = field;
            this.RegEx = regEx;
        }

        public override bool Validate(string fieldValue)
        {
            bool success = false;
            // An empty or missing pattern fails every value. The match is unanchored, so a pattern
            // needs ^ and $ to constrain the whole value, as in CreateExample; a null fieldValue
            // makes Regex.Match throw.
            if (!string.IsNullOrEmpty(this.RegEx))
            {
                Match match = null;
                if (this.IgnoreCase)
                    match = System.Text.RegularExpressions.Regex.Match(fieldValue, this.RegEx, RegexOptions.IgnoreCase);
                else
                    match = System.Text.RegularExpressions.Regex.Match(fieldValue, this.RegEx);
                success = match.Success;
            }
            return success;
        }

        public override string ToString()
        {
            return string.Format("FipayFieldRegExValidator RegEx='{0}'", this.RegEx);
        }
    }

    /// <summary>
    /// Base for configuration objects kept in XML files. Subclasses override CreateXmlSerializer to
    /// name their concrete type and the derived validator types XmlSerializer must know.
    /// </summary>
    public class XmlFileSerializable
    {
        private string filename;
        private DateTime loadedFiletime;

        public string Filename
        {
            get { return this.filename; }
        }

        public DateTime LoadedFiletime
        {
            get { return this.loadedFiletime; }
        }

        protected virtual System.Xml.Serialization.XmlSerializer CreateXmlSerializer()
        {
            return new System.Xml.Serialization.XmlSerializer(typeof(XmlFileSerializable));
        }

        public void SaveToXmlFile(string filename)
        {
            System.Xml.Serialization.XmlSerializer xmlSerilizer = this.CreateXmlSerializer();
            // FileMode.Create replaces an existing file's content.
            System.IO.FileStream fileStream = System.IO.File.Open(filename, FileMode.Create);
            xmlSerilizer.Serialize(fileStream, this);
            fileStream.Close();
        }

        public void LoadFromXmlFile(string filename)
        {
            System.Xml.Serialization.XmlSerializer xmlSerilizer = this.CreateXmlSerializer();
            System.IO.FileStream fileStream = System.IO.File.Open(filename, FileMode.Open);
            // The timestamp is read before deserializing, so a write that lands during the load
            // leaves a newer time on disk and the next ReloadIfFileChanged picks it up.
            DateTime filetime = System.IO.File.GetLastWriteTime(filename);
            XmlFileSerializable obj = (XmlFileSerializable)xmlSerilizer.Deserialize(fileStream);
            fileStream.Close();
            // Deserializing builds a new object, so its values are copied into this instance;
            // filename and time are recorded only after that succeeds.
            this.CopyFrom(obj);
            this.filename = filename;
            this.loadedFiletime = filetime;
        }

        /// <summary>
        /// Does nothing until LoadFromXmlFile has succeeded once. Any difference in write time,
        /// newer or older, triggers a reload; returns true only when one happened.
        /// </summary>
        public bool ReloadIfFileChanged()
        {
            bool success = false;
            if (!string.IsNullOrEmpty(this.filename))
            {
                DateTime filetime = System.IO.File.GetLastWriteTime(this.filename);
                if (filetime != this.loadedFiletime)
                {
                    this.LoadFromXmlFile(this.filename);
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Copies by reflection over this instance's runtime type, so the source must be of that
        /// same type. Public read-write properties of public type go first, then public instance
        /// fields; read-only properties such as Filename are skipped, and private state moves only
        /// through property setters.
        /// </summary>
        public virtual void CopyFrom(XmlFileSerializable xmlFileSerializable)
        {
            Type theType = this.GetType();
            System.Reflection.PropertyInfo[] properties = theType.GetProperties();
            foreach (System.Reflection.PropertyInfo pInfo in properties)
            {
                if (pInfo.CanWrite && pInfo.CanRead && pInfo.PropertyType.IsPublic)
                    pInfo.SetValue(this, pInfo.GetValue(xmlFileSerializable, null), null);
            }
            System.Reflection.FieldInfo[] fields = theType.GetFields();
            foreach (System.Reflection.FieldInfo fInfo in fields)
            {
                if (!fInfo.IsStatic && fInfo.IsPublic)
                    fInfo.SetValue(this, fInfo.GetValue(xmlFileSerializable));
            }
        }
    }


    /// <summary>
    /// Holds an ordered list of field validators applied to one decoded record.
    /// </summary>
    public class FipayRecordValidator : XmlFileSerializable
    {
        /// <summary>
        /// Outcome of Validate; on failure it carries the rejected value and the validator that
        /// rejected it.
        /// </summary>
        public class Result
        {
            public bool Success;
            public string InvalidFieldValue;
            public FipayFieldValidator FailedValidator;

            public Result(bool success, string invalidFieldValue, FipayFieldValidator failedValidator)
            {
                this.Success = success;
                this.InvalidFieldValue = invalidFieldValue;
                this.FailedValidator = failedValidator;
            }
        }

        private FipayFieldValidator[] fieldValidators;

        [XmlAttribute]
        public string Name;
        [XmlIgnore]
        public string XmlIgnore;

        /// <summary>
        /// Load-only alias: the XML array FieldValidators fills the same backing array with regex
        /// validators, and because the getter returns null nothing is written under this name on
        /// save.
        /// </summary>
        [XmlArray("FieldValidators")]
        public FipayFieldRegExValidator[] FipayFieldRegExValidators
        {
            get { return null; }
            set
            {
                if (value != null)
                {
                    this.fieldValidators = new FipayFieldValidator[value.Length];
                    Array.Copy(value, this.fieldValidators, value.Length);
                }
                else
                {
                    this.fieldValidators = null;
                }
            }
        }

        /// <summary>
        /// Mixed validator types are saved and loaded under RecordFieldValidators; setting either
        /// property replaces the whole array.
        /// </summary>
        [XmlArray("RecordFieldValidators")]
        public FipayFieldValidator[] FieldValidators
        {
            get { return this.fieldValidators; }
            set { this.fieldValidators = value; }
        }

        /// <summary>
        /// Validators run in array order and the first failure returns at once with that field's
        /// value. An empty array succeeds; a null one throws in the foreach.
        /// </summary>
        public Result Validate(HashtableFIPay req_hash)
        {
            foreach (FipayFieldValidator fipayFieldValidator in fieldValidators)
            {
                string fieldValue = req_hash.GetString(fipayFieldValidator.Field);
                if (!fipayFieldValidator.Validate(fieldValue))
                {
                    return new Result(false, fieldValue, fipayFieldValidator);
                }
            }
            return new Result(true, null,null);
        }

        protected override System.Xml.Serialization.XmlSerializer CreateXmlSerializer()
        {
            // Extra types let XmlSerializer read and write the amount and regex subclasses
            // wherever a base FipayFieldValidator is declared.
            return new System.Xml.Serialization.XmlSerializer(typeof(FipayRecordValidator), new Type[] {typeof(XmlFileSerializable), typeof(FipayFieldValidator), typeof(FipayFieldAmountValidator), typeof(FipayFieldRegExValidator) });
        }
    }

    /// <summary>
    /// Holds several record validators in one XML file, with the same set of known validator types.
    /// </summary>
    public class FipayRecordValidatorCollection : XmlFileSerializable
    {
        private FipayRecordValidator[] recordValidators;

        public FipayRecordValidator[] RecordValidators
        {
            get { return this.recordValidators; }
            set { this.recordValidators = value; }
        }

        protected override System.Xml.Serialization.XmlSerializer CreateXmlSerializer()
        {
            return new System.Xml.Serialization.XmlSerializer(typeof(FipayRecordValidatorCollection), new Type[] {typeof(XmlFileSerializable), typeof(FipayRecordValidator), typeof(FipayFieldValidator), typeof(FipayFieldAmountValidator), typeof(FipayFieldRegExValidator) });
        }
    }

    /// <summary>
    /// Accepts a packet only when its source node id matches and its decoded FIPay record passes
    /// the configured record validator.
    /// </summary>
    public class PacketValidator : XmlFileSerializable
    {
        private string incoming_Nodeid;
        /// <summary>
        /// Defaults to true; when false, Validate rejects every packet.
        /// </summary>
        private bool isFipayPacket = true;
        private FipayRecordValidator fipayRecordValidator;

        public string Incoming_Nodeid
        {
            get { return this.incoming_Nodeid; }
            set { this.incoming_Nodeid = value; }
        }

        public bool IsFipayPacket
        {
            get { return this.isFipayPacket; }
            set { this.isFipayPacket = value; }
        }

        public FipayRecordValidator FipayRecordValidator
        {
            get { return this.fipayRecordValidator; }
            set { this.fipayRecordValidator = value; }
        }

        public bool Validate(string incoming_Nodeid, byte[] packetData)
        {
            bool success = false;
            // Any exception while decoding or validating is swallowed and leaves the result false.
            try
            {
                // The node id comparison is exact and case-sensitive; an empty id never matches.
                if (!string.IsNullOrEmpty(incoming_Nodeid) && incoming_Nodeid.Equals(this.Incoming_Nodeid))
                {
                    if (this.IsFipayPacket && this.FipayRecordValidator != null)
                    {
                        // Bytes are turned into text by BaseRout.GetString and decoded into a
                        // HashtableFIPay before the field checks run.
                        string str = BaseRout.GetString(packetData);
                        HashtableFIPay req_hash = new HashtableFIPay();
                        req_hash.FipayDecode(str);
                        success = this.FipayRecordValidator.Validate(req_hash).Success;
                    }
                }
            }
            catch
            {
            }
            return success;
        }

        protected override System.Xml.Serialization.XmlSerializer CreateXmlSerializer()
        {
            return new System.Xml.Serialization.XmlSerializer(typeof(PacketValidator), new Type[] { typeof(PacketValidator), typeof(XmlFileSerializable), typeof(FipayRecordValidator), typeof(FipayFieldValidator), typeof(FipayFieldAmountValidator), typeof(FipayFieldRegExValidator) });
        }

        /// <summary>
        /// Builds a sample configuration that accepts only packets from node FIPUSD1 whose IxCmd is
        /// exactly 101 and whose IxTranType is Refund in any letter case, since IgnoreCase defaults
        /// to true.
        /// </summary>
        public static PacketValidator CreateExample()
        {
            PacketValidator pv = new PacketValidator();
            pv.Incoming_Nodeid = "FIPUSD1";
            pv.IsFipayPacket = true;
            pv.FipayRecordValidator = new FipayRecordValidator();
            pv.FipayRecordValidator.FieldValidators = new FipayFieldValidator[] {
                new FipayFieldRegExValidator(FIPAY_ENUM.IxCmd,@"^101$"),
                new FipayFieldRegExValidator(FIPAY_ENUM.IxTranType,@"^Refund$")
            };
            return pv;
        }

    }
}
