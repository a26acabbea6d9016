/*
 * Bundles a reflected property with the object that holds it and the list that holds that object,
 * so code that finds the property can later read or set it and still reach its collection. All
 * three values are fixed at construction and exposed read-only.
 */
using System.Collections;
using System.Reflection;

namespace Pos.Settings.ErrorResolution
{
    internal class ButtonParametersPropertyInfo
    {
        private readonly IList _containingCollection;
        private readonly object _containingObject;
        private readonly PropertyInfo _property;

        internal IList ContainingCollection
        {
            get { return _containingCollection; }
        }

        internal object ContainingObject
        {
            get { return _containingObject; }
        }

        internal PropertyInfo Property
        {
            get { return _property; }
        }

        internal ButtonParametersPropertyInfo(PropertyInfo property, object containingObject,
                                              IList containingCollection)
        {
            _property = property;
            _containingObject = containingObject;
            _containingCollection = containingCollection;
        }
    }
}
