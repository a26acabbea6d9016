using System;

namespace Syrator.Foundation
{
    /// <summary>
    /// Specifies the value a Property/Field holds when it is not present in the XML form; a value equal to it
    /// need not be written. Applies only to Properties and Fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class XmlSerializeDefaultAttribute : Attribute
    {
        private readonly object _value;
        private readonly Type   _type;

        /// <param name="value">The default value, or its text (e.g. "0", "DateTime.MinValue", "KitchenOrderPriority.Normal").</param>
        public XmlSerializeDefaultAttribute(object value)
        {
            _value = value;
        }

        /// <param name="type">The type that holds the default.</param>
        /// <param name="value">The text of the default within that type (e.g. "MinValue").</param>
        public XmlSerializeDefaultAttribute(Type type, string value)
        {
            _type  = type;
            _value = value;
        }

        public object Value
        {
            get { return _value; }
        }

        public Type Type
        {
            get { return _type; }
        }
    }

    /// <summary>
    /// Specifies that a Class, Property or Field is left out of the XML form.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field)]
    public class XmlSerializeIgnoreAttribute : Attribute {}

    /// <summary>
    /// Specifies a derived type of the Class that may stand in its place in the XML form, with the element name
    /// (alias) that identifies it. Applies only to Classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class XmlSerializeDerivedAttribute : Attribute
    {
        private readonly Type   _type;
        private readonly string _alias;

        /// <param name="type">The type of the serializable derived class.</param>
        /// <param name="alias">The element name written for that type.</param>
        public XmlSerializeDerivedAttribute(Type type, string alias)
        {
            _type  = type;
            _alias = alias;
        }

        public Type Type
        {
            get { return _type; }
        }

        public string Alias
        {
            get { return _alias; }
        }
    }

    /// <summary>
    /// Specifies the member whose value keys the items of a Class in the XML form (e.g. "Id"). Applies to Classes,
    /// Properties and Fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    public class XmlSerializeKeyAttribute : Attribute
    {
        private readonly string _name;

        /// <param name="name">The name of the key.</param>
        public XmlSerializeKeyAttribute(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// Specifies a different Property/Field name to use in the XML form. Applies to Classes, Properties and Fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    public class XmlSerializeNameAttribute : Attribute
    {
        private readonly string _name;

        /// <param name="name">The name to use when serializing and deserializing.</param>
        public XmlSerializeNameAttribute(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// Specifies that a DateTime Property/Field is written as a time of day only (IXmlWriter.WriteTime).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class XmlSerializeTimeAttribute : Attribute {}

    /// <summary>
    /// Specifies that a DateTime Property/Field is written as a date only (IXmlWriter.WriteDate).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class XmlSerializeDateAttribute : Attribute {}

    /// <summary>
    /// Specifies not to use the IXmlSerialize Interface. Applies only to Properties and Fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class XmlSerializeNativeAttribute : Attribute {}
}
