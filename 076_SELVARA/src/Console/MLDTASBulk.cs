/*
 * Defines the classes XmlSerializer uses to read or write a Bulk document: a Bulk root element
 * holding repeated CardInfo elements. Each CardInfo has PAN, ExpiryDate and TransToken child
 * elements and an Id attribute. MLDTASBulk itself only groups the nested types and holds no data.
 */
using System;
using System.Xml.Serialization;

namespace SELVARA.Console
{
    public class MLDTASBulk
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlType(AnonymousType = true)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
        public class Bulk
        {

            /// <summary>
            /// Backs CardInfo. The XmlElement attribute makes each array item a CardInfo element
            /// directly under Bulk, with no wrapping element for the array.
            /// </summary>
            private BulkCardInfo[] cardInfoField;

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("CardInfo")]
            public BulkCardInfo[] CardInfo
            {
                get
                {
                    return this.cardInfoField;
                }
                set
                {
                    this.cardInfoField = value;
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlType(AnonymousType = true)]
        public class BulkCardInfo
        {

            /// <summary>
            /// Backing fields for the properties below. All are plain strings, so the serializer
            /// applies no format to PAN or ExpiryDate values.
            /// </summary>
            private string pANField;

            private string expiryDateField;

            private string transTokenField;

            /// <summary>
            /// Backs Id, which is read and written as an attribute of CardInfo rather than as a
            /// child element.
            /// </summary>
            private string idField;

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public string PAN
            {
                get
                {
                    return this.pANField;
                }
                set
                {
                    this.pANField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public string ExpiryDate
            {
                get
                {
                    return this.expiryDateField;
                }
                set
                {
                    this.expiryDateField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public string TransToken
            {
                get
                {
                    return this.transTokenField;
                }
                set
                {
                    this.transTokenField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }
        }
    }
}
