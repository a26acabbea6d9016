/*
 * Dictionary mapping each lock key string to its LockStats record.
 */
using System;
using System.Collections.Generic;

namespace SELVARA.Console
{
	public class LockStatsList : Dictionary<String, LockStats>
		{
		public LockStatsList() : base()
			{
			}
		}
}
