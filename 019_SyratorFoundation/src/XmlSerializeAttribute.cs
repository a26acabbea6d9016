using System;

namespace Syrator.Foundation
{
    /// <summary>
    /// Specifies that a Class takes part in the XML form; it is the counterpart of
    /// <see cref="XmlSerializeIgnoreAttribute"/>. Applies only to Classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class XmlSerializeAttribute : Attribute {}
}
