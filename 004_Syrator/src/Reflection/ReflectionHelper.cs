/*
 * Answers reflection queries: an assembly's version read from its full name, and whether a type
 * derives from an open generic type.
 */
using System;
using System.Reflection;

namespace Syrator.Reflection
{
    public static class ReflectionHelper
    {
        public static Version GetAssemblyVersion(Assembly assembly)
        {
            AssemblyName assemblyName = new AssemblyName(assembly.FullName);
            return assemblyName.Version;
        }

        /// <summary>
        /// Walks the base-type chain up to object, comparing generic definitions, so
        /// typeof(List&lt;int&gt;) matches typeof(List&lt;&gt;); the starting type itself counts,
        /// and interfaces are never checked.
        /// </summary>
        public static bool IsSubclassOfOpenGeneric(Type generic, Type toCheck)
        {
            while (toCheck != null && toCheck != typeof(object))
            {
                var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                if (generic == cur)
                {
                    return true;
                }
                toCheck = toCheck.BaseType;
            }
            return false;
        }
    }
}
