/*
 * Models shipping data as three nested XML types. ShippingInfo holds a count string and a
 * ShippingAddresses wrapper, and the wrapper holds a list of ClShippingAddress entries. Because
 * the list is marked with XmlElement, each entry is a repeated ShippingAddress element placed
 * directly inside ShippingAddresses, with no extra collection tag.
 */
namespace TransactionManager.MessageBuilder
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "ShippingInfo")]
    public class ShippingInfo
    {
        /// <summary>
        /// The count is independent text: nothing ties it to the number of entries in the list, so
        /// "2" alongside three addresses binds without complaint.
        /// </summary>
        [XmlElement(ElementName = "ShippingIdCount")]
        public string ShippingIdCount { get; set; }
        [XmlElement(ElementName = "ShippingAddresses")]
        public ShippingAddresses ShippingAddresses { get; set; }
    }


    [XmlRoot(ElementName = "ShippingAddresses")]
    public class ShippingAddresses
    {
        /// <summary>
        /// Two sibling ShippingAddress elements inside ShippingAddresses become a two-entry list in
        /// document order.
        /// </summary>
        [XmlElement(ElementName = "ShippingAddress")]
        public List<ClShippingAddress> ShippingAddress { get; set; }
    }


    /// <summary>
    /// The XmlRoot name matters only when an address is serialized alone; inside the list, the
    /// element name comes from the list property's XmlElement.
    /// </summary>
    [XmlRoot(ElementName = "ShippingAddress")]
    public class ClShippingAddress
    {
        [XmlElement(ElementName = "AddressId")]
        public string AddressId { get; set; }
        [XmlElement(ElementName = "FirstName")]
        public string FirstName { get; set; }
        [XmlElement(ElementName = "MiddleName")]
        public string MiddleName { get; set; }
        [XmlElement(ElementName = "LastName")]
        public string LastName { get; set; }
        [XmlElement(ElementName = "AddressLine1")]
        public string AddressLine1 { get; set; }
        [XmlElement(ElementName = "AddressLine2")]
        public string AddressLine2 { get; set; }
        [XmlElement(ElementName = "AddressLine3")]
        public string AddressLine3 { get; set; }
        [XmlElement(ElementName = "Zip")]
        public string Zip { get; set; }
        [XmlElement(ElementName = "Method")]
        public string Method { get; set; }
        [XmlElement(ElementName = "Company")]
        public string Company { get; set; }
        [XmlElement(ElementName = "City")]
        public string City { get; set; }
        [XmlElement(ElementName = "State")]
        public string State { get; set; }
        [XmlElement(ElementName = "Province")]
        public string Province { get; set; }
        [XmlElement(ElementName = "Country")]
        public string Country { get; set; }
        [XmlElement(ElementName = "MobileNumber")]
        public string MobileNumber { get; set; }
        [XmlElement(ElementName = "OtherNumber")]
        public string OtherNumber { get; set; }
        [XmlElement(ElementName = "EmailId")]
        public string EmailId { get; set; }
        [XmlElement(ElementName = "AddressNote")]
        public string AddressNote { get; set; }
    }







}
