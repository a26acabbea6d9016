using System.Collections.Generic;
using System.Linq;
using Syrator.Settings.Common;

namespace Pos.Settings
{
	/// <summary>
	/// Settings records are deleted by flagging them (ISoftDelete), so readers of a list skip the
	/// flagged ones.
	/// </summary>
	public static class SoftDeleteExtensions
	{
		public static IEnumerable<T> WhereNotDeleted<T>(this IEnumerable<T> source)
			where T : ISoftDelete
		{
			return source.Where(i => !i.IsDeleted);
		}

		public static bool AnyNotDeleted<T>(this IEnumerable<T> source)
			where T : ISoftDelete
		{
			return source.Any(i => !i.IsDeleted);
		}
	}
}
