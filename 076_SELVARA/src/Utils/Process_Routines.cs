/*
 * Loads an assembly from a path and calls a method on a fresh instance of one of its types,
 * choosing the overload from the runtime types of the arguments.
 */
#region "Using Directives"
	using System;
	using System.Reflection;

#endregion
namespace SELVARA.Utils {
	public class Process_Routines {

		public static object Launch_Assembly_Proc(
			string AssemblyName, 
			string Full_className, 
			string methodName, 
			object[] parameterForTheMethod )
		{
			Assembly assembly					= null;
			object classInstance				= null;
			object rtnObject					= null;
			MethodInfo methodinfo				= null;
			ConstructorInfo constructorInfo		= null;
			Type theType						= null;
			Type[] theType_ParameterList		= null;

			int iCounter;

			try
			{

				assembly = Assembly.LoadFrom(AssemblyName);

				// A name equal to "main", ignoring case, runs the assembly's entry point with the
				// arguments as given and returns null.
				if(methodName.ToLower() == "main") // In case if we want to call the main procedure of the assembly
				{
					assembly.EntryPoint.Invoke(null,parameterForTheMethod);
					return null;
				}

				theType = assembly.GetType(Full_className);
              
				theType_ParameterList = 
								new Type[parameterForTheMethod.GetUpperBound(0)+1];

				iCounter = 0;
				foreach (object obj in parameterForTheMethod)
				{
					if(obj != null) theType_ParameterList[iCounter] = obj.GetType();
					iCounter ++;
				}

				// Null arguments leave null slots that GetMethod cannot match, so those calls fall
				// back to Find_Method.
				methodinfo = Array.IndexOf(theType_ParameterList, null) < 0
					? theType.GetMethod( methodName, theType_ParameterList )
					: Find_Method( theType, methodName, theType_ParameterList );
				// The type needs a public parameterless constructor; an instance is created even
				// when the method is static.
				constructorInfo = theType.GetConstructor(Type.EmptyTypes);
				classInstance = constructorInfo.Invoke(null);


				rtnObject = 
					methodinfo.Invoke(classInstance, parameterForTheMethod);

			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				methodinfo = null;
				constructorInfo = null;
				classInstance = null;
				theType = null;
				theType_ParameterList = null;
			}

			return rtnObject;
		}

		/// <summary>
		/// Returns the first public method with a matching name and parameter count where each
		/// argument type is assignable to its parameter and each null needs a reference or Nullable
		/// parameter; e.g. ("x", null) fits F(string, int?) but not F(string, int).
		/// </summary>
		private static MethodInfo Find_Method(Type type, string name, Type[] argTypes)
		{
			foreach (MethodInfo m in type.GetMethods())
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != name || ps.Length != argTypes.Length) continue;
				bool ok = true;
				for (int i = 0; i < ps.Length && ok; i++)
				{
					Type pt = ps[i].ParameterType;
					ok = argTypes[i] == null
						? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null)
						: pt.IsAssignableFrom(argTypes[i]);
				}
				if (ok) return m;
			}
			return null;
		}
	}
}
