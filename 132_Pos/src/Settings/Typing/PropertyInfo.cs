using System.Reflection;
namespace Pos.Settings.Typing
{
    /// <summary>
    ///     A pearl of information about a property.
    /// </summary>
    public class PropertyInfo
    {
        /// <summary>
        ///     The data type of the property.
        /// </summary>
        private readonly DataType _dataType;

        /// <summary>
        ///     A flag to indicate whether or not the property is a child object
        /// </summary>
        private readonly bool _isChildObject;

        /// <summary>
        ///     A flag to indicate whether or not the property is a collection of other objects
        /// </summary>
        private readonly bool _isCollection;

        /// <summary>
        ///     A flag to indicate whether or not the property is an identifier.
        /// </summary>
        private readonly bool _isId;

        /// <summary>
        ///     The system property represented by this wrapper.
        /// </summary>
        private readonly System.Reflection.PropertyInfo _systemProperty;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="systemProperty">The system property.</param>
        /// <param name="dataType">The data type of the property.</param>
        /// <param name="isCollection">True if the property is a collection.</param>
        /// <param name="isChildObject">True if the property is a child object.</param>
        /// <param name="isId">True if the property is an identifier.</param>
        internal PropertyInfo(System.Reflection.PropertyInfo systemProperty, DataType dataType, bool isCollection, bool isChildObject, bool isId)
        {
            // The wrapper keeps the reflection property as given and never reads it here; Name
            // later dereferences it, so a null property only fails when Name is read.
            _systemProperty = systemProperty;
            _dataType = dataType;
            _isCollection = isCollection;
            _isChildObject = isChildObject;
            // All five values are fixed at construction and the fields are readonly, so an
            // instance never changes after the cache hands it out and can be shared between
            // threads.
            _isId = isId;
        }

        /// <summary>
        ///     Simple type of the property
        /// </summary>
        public DataType DataType
        {
            get { return _dataType; }
        }

        /// <summary>
        ///     Returns true if the property is a child object
        /// </summary>
        public bool IsChildObject
        {
            get { return _isChildObject; }
        }

        /// <summary>
        ///     Returns true if the property is a list of some type or some other kind of IEnumerable
        /// </summary>
        public bool IsCollection
        {
            get { return _isCollection; }
        }

        /// <summary>
        ///     Returns true if the property is a unique identifier for the particular object.
        /// </summary>
        public bool IsId
        {
            get { return _isId; }
        }

        /// <summary>
        ///     Gets the name of the property.
        /// </summary>
        public string Name
        {
            // The name comes from the reflection property on every read, so it always matches the
            // key used in the owning type's name lookup.
            get { return _systemProperty.Name; }
        }

        /// <summary>
        ///     Gets the system property represented by this object.
        /// </summary>
        public System.Reflection.PropertyInfo SystemProperty
        {
            // Callers use this to read or write the actual value; the flags above only classify
            // it.
            get { return _systemProperty; }
        }
    }
}
