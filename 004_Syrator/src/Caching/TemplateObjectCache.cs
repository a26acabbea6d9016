/*
 * Pools reusable T objects in a first-in, first-out queue: GetOrCreate hands back a released
 * object or constructs a new one, and Release returns an object to the pool.
 */
using System.Collections.Generic;

namespace Syrator.Caching
{
	public class TemplateObjectCache<T> where T : new()
	{
		private readonly Queue<T> _cache = new Queue<T>();

		public TemplateObjectCache()
		{
		}

		public T GetOrCreate()
		{
			T obj;
			if (_cache.Count == 0)
			{
				obj = new T();
			}
			else
			{
				obj = _cache.Dequeue();
			}
			return obj;
		}

		public void Release(T obj)
		{
			_cache.Enqueue(obj);
		}

	}
}
