/*
 * Declares attributes that mark types and members for the serializer. One names serializable
 * derived types, one excludes members, one supplies an alternative name, one opts out of
 * ISerialize, and one permits null. They carry no logic beyond storing the values given to their
 * constructors.
 */
using System;

namespace Syrator.Foundation
{
    /// <summary>
    /// Specifies which derived types of the Class are serializable.  Applies only to Classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class SerializeDerivedAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is true, so a class may carry one of these per derived type, each holding
        /// its own Type.
        /// </summary>
        private readonly Type _type;

        /// <param name="type">The type of the serializable derived class.</param>
        public SerializeDerivedAttribute(Type type)
        {
            _type = type;
        }

        /// <summary>
        /// Returns the type passed to the constructor exactly as given; null is not rejected.
        /// </summary>
        public Type Type
        {
            get { return _type; }
        }
    }

    /// <summary>
    /// Specifies that a Property/Field be ignored during serialization. Applies to Classes, Properties and Fields.
    /// </summary>
    /// <remarks>
    /// When applied on a Property or Field, the match can be forced using SerializeKeyAttribute. Use of this
    /// attribute on a Class will limit serialization to all items specified with SerializeKeyAttribute of the Class including inherited.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    public class SerializeIgnoreAttribute : Attribute {}

    /// <summary>
    /// Specifies a different Property/Field name to use when serializing/deserializing. Applies to classes, Properties and Fields.
    /// </summary>
    /// <remarks>
    /// When used in conjunction with the SerializeIgnoreAttribute, the name can be used to match serialized
    /// data to the Property/Field. Use of this attribute on a class will cause all serialized members of the class (applied at anywhere in inheritance tree) to be named SerializeKeyAttribute.Name.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    public class SerializeKeyAttribute : Attribute
    {
        /// <summary>
        /// Set once in the constructor and read-only afterward; null and empty names are not
        /// checked.
        /// </summary>
        private readonly string _name;

        /// <param name="name">The name to use when serializing and deserializing.</param>
        public SerializeKeyAttribute(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// Specifies not to use the ISerialize Interface. Applies only to Properties and Fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class SerializeNativeAttribute : Attribute {}

    /// <summary>
    /// Specifies that null is allowed in places where normally the value would not allow it. Applies  to Property/Method, the return value and the parameters, and Fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
    public class SerializeNullAttribute : Attribute
    {
        /// <summary>
        /// Marks a string whose empty value stands for null.
        /// </summary>
        public bool ResetEmpty { get; set; }
    }
}
