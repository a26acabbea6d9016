/*
 * Indexes XML serialization intercepts by the object type they apply to. For each type it keeps
 * separate lists for BeforeRead, AfterRead and Property intercepts. Add puts one intercept into
 * every list its flags select, so a single intercept can sit in up to three lists. Get returns
 * those lists, and any kind that never received an intercept comes back as null. The dictionary is
 * static, so all instances share the same registrations.
 */
using Syrator.Collections.Generic;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Syrator.Foundation.Serialization.Xml
{

    internal class InterceptCache
    {

        /// <summary>
        /// Static and shared by every InterceptCache instance; nothing here locks around it.
        /// </summary>
        private static readonly Dictionary<Type, InterceptCacheEntry> _intercepts = new Dictionary<Type, InterceptCacheEntry>();


        internal void Add( XmlSerializationIntercept intercept )
        {
            // For each type this intercept covers, add it to its respective list
            var entry = _intercepts.GetOrCreateValue( intercept.ObjectType );
            var interceptTypes = intercept.InterceptTypes;

            // HasFlag tests each kind on its own, so combined flags register the intercept under
            // every kind they include.
            if ( interceptTypes.HasFlag( XmlSerializationInterceptTypes.BeforeRead ) )
            {
                // Lists are created on first use, so a kind with no intercepts stays null and
                // callers of Get must handle null.
                if ( entry.Before == null )
                {
                    entry.Before = new List<XmlSerializationIntercept>();
                }
                // List.Add does not reject duplicates, so adding the same intercept twice makes it
                // appear twice.
                entry.Before.Add( intercept );
            }

            if ( interceptTypes.HasFlag( XmlSerializationInterceptTypes.AfterRead ) )
            {
                if ( entry.After == null )
                {
                    entry.After = new List<XmlSerializationIntercept>();
                }
                entry.After.Add( intercept );
            }

            if ( interceptTypes.HasFlag( XmlSerializationInterceptTypes.Property ) )
            {
                if ( entry.Property == null )
                {
                    entry.Property = new List<XmlSerializationIntercept>();
                }
                entry.Property.Add( intercept );
            }
        }


        internal void Get( Type type, out List<XmlSerializationIntercept> before, out List<XmlSerializationIntercept> after, out List<XmlSerializationIntercept> property )
        {
            InterceptCacheEntry entry;
            // A type with no registrations yields three nulls rather than empty lists.
            if ( _intercepts.TryGetValue( type, out entry ) )
            {
                before = entry.Before;
                after = entry.After;
                property = entry.Property;
            }
            else
            {
                before = null;
                after = null;
                property = null;
            }
        }
    }



    /// <summary> Data to store for each intercept. </summary>

    internal class InterceptCacheEntry
    {
        internal List<XmlSerializationIntercept> After { get; set; }

        internal List<XmlSerializationIntercept> Before { get; set; }

        internal List<XmlSerializationIntercept> Property { get; set; }

        public InterceptCacheEntry()
        {
            
        }
    }

}
