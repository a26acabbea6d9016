/*
 * Marks a class, possibly several times, with pairs of a Type and a string alias that can only be
 * read back after construction.
 */
using System;

namespace Syrator.Settings.Common
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DerivedTypeAliasAttribute : Attribute
    {
        private String _alias;
        private Type _type;

        public String Alias
        {
            get
            {
                return this._alias;
            }
        }

        public Type Type
        {
            get
            {
                return this._type;
            }
        }

        /// <summary>
        /// Both values are stored as given, with no null check.
        /// </summary>
        public DerivedTypeAliasAttribute(Type type, String alias)
        {
            this._type = type;
            this._alias = alias;
        }
    }
}
