/*
 * Carries the settings Id of a service that failed to load. ServiceManager.Initialize puts that Id
 * into the SyratorException message.
 */
using System;

namespace Syrator.Foundation.Hosting
{
	internal class ServiceLoadException : Exception
	{
		#region Constructors

		internal ServiceLoadException(byte id, string message)
			: base(message)
		{
			_id = id;
		}

		#endregion

		#region Properties

		internal byte Id
		{
			get { return _id; }
		}

		#endregion

		#region Fields

		private readonly byte _id;

		#endregion
	}
}
