using System.Linq;
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// A customer's phone number.
    /// </summary>
    [Serializable]
    public class CustomerPhoneNumber : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public int Id { get; set; }

        public string AreaCode { get; set; }

        public string Number { get; set; }

        public string Extension { get; set; }

        public PhoneNumberType Type { get; set; }

        /// <summary>
        /// "(555) 123-4567 x12": the area code in brackets when there is one, the seven-digit number
        /// split after three digits, and the extension after " x" when there is one.
        /// </summary>
        public string FormattedPhoneNumberWithExtension
        {
            get
            {
                var number = Number ?? string.Empty;
                if (number.Length == 7)
                    number = number.Insert(3, "-");
                if (!string.IsNullOrEmpty(AreaCode))
                    number = "(" + AreaCode + ") " + number;
                if (!string.IsNullOrEmpty(Extension))
                    number += " x" + Extension;
                return number;
            }
        }

        /// <summary>Whether both the area code and the number are given.</summary>
        public bool Complete => !string.IsNullOrEmpty(AreaCode) && !string.IsNullOrEmpty(Number);

        /// <summary>
        /// Whether the number is one Parse accepts: seven digits, with no area code or one of three
        /// digits.
        /// </summary>
        public bool IsValid =>
            Number != null && Number.Length == 7 && Number.All(char.IsDigit) &&
            (string.IsNullOrEmpty(AreaCode) || (AreaCode.Length == 3 && AreaCode.All(char.IsDigit)));

        /// <summary>A copy of this entry (its values; the coordinate object is shared).</summary>
        public CustomerPhoneNumber Clone()
        {
            return (CustomerPhoneNumber)MemberwiseClone();
        }

        public CustomerPhoneNumber()
        {
        }

        /// <summary>
        /// Reads a typed phone number: its digits, less a leading 1 on eleven, must be ten (area code
        /// and number) or seven (number alone). Anything else gives null.
        /// </summary>
        public static CustomerPhoneNumber Parse(string text)
        {
            var digits = new string((text ?? string.Empty).Where(char.IsDigit).ToArray());
            if (digits.Length == 11 && digits[0] == '1')
                digits = digits.Substring(1);
            if (digits.Length == 10)
                return new CustomerPhoneNumber { AreaCode = digits.Substring(0, 3), Number = digits.Substring(3) };
            if (digits.Length == 7)
                return new CustomerPhoneNumber { Number = digits };
            return null;
        }

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            AreaCode = reader.ReadStringNull();
            Number = reader.ReadStringNull();
            Extension = reader.ReadStringNull();
            Type = (PhoneNumberType)reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteStringNull(AreaCode);
            writer.WriteStringNull(Number);
            writer.WriteStringNull(Extension);
            writer.WriteInt32((int)Type);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            AreaCode = reader.ReadString("AreaCode", AreaCode);
            Number = reader.ReadString("Number", Number);
            Extension = reader.ReadString("Extension", Extension);
            Type = reader.ReadEnum("Type", Type);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteString("AreaCode", AreaCode);
            writer.WriteString("Number", Number);
            writer.WriteString("Extension", Extension);
            writer.WriteEnum("Type", Type);
        }
    }
}
