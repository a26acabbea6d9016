using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Syrator.Collections.Generic
{
	public static class CollectionHelper
	{
		public static void AddRange<T>(this ICollection<T> source, IEnumerable<T> collection)
		{
			foreach (var item in collection)
			{
				source.Add(item);
			}
		}

		/// <summary>
		/// This is lazy. Items leave the queue only as the result is enumerated, and stopping early
		/// leaves the rest queued.
		/// </summary>
		public static IEnumerable<T> DequeueAll<T>(this Queue<T> queue)
		{
			while (queue.Count > 0)
			{
				yield return queue.Dequeue();
			}
		}

		public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
		{
			foreach (var item in collection)
			{
				action(item);
			}
		}

		public static bool EqualsCollection<T>(this ICollection<T> source, ICollection<T> collection) where T : IEquatable<T>
		{
			if (source == null && collection == null)
			{
				return true;
			}
			if (source == null || collection == null)
			{
				return false;
			}
			// With the counts equal, both enumerators end together, so no item is left unchecked.
			if (source.Count != collection.Count)
			{
				return false;
			}

			var enumerator1 = source.GetEnumerator();
			var enumerator2 = collection.GetEnumerator();
			// Items are compared pairwise in enumeration order, so two sets holding the same items
			// in a different order compare as unequal.
			while (enumerator1.MoveNext() && enumerator2.MoveNext())
			{
				if (!enumerator1.Current.Equals(enumerator2.Current))
				{
					return false;
				}
			}
			return true;
		}

		public static bool EqualsArray<T>(this T[] array1, T[] array2) where T : IEquatable<T>
		{
			return array1.EqualsCollection(array2);
		}

		/// <summary>
		/// Gets the items found in both collections; items only in ‘this’ go to ‘added’, items only in ‘target’ go to ‘deleted’
		/// </summary>
		public static TCollection GetDifferences<TCollection, TItem>(this TCollection source, TCollection target, out TCollection added, out TCollection deleted)
			where TCollection : IList<TItem>, new()
			where TItem : IEquatable<TItem>
		{
			var sync = source.GetDifferences<TCollection, TItem>(target, (a, b) => a.Equals(b), (a, b) => a.Equals(b), out added, out deleted, out TCollection changed);
			if (changed.Count != 0)
			{
				throw new InvalidOperationException();
			}
			return sync;
		}

		/// <summary>
		/// Gets the items whose key and content match in both collections; items only in ‘this’ go to ‘added’, items only in ‘target’ go to ‘deleted’,
		/// and items with a matching key but different content go to ‘changed’
		/// </summary>
		public static TCollection GetDifferences<TCollection, TItem>(this TCollection source, TCollection target, Func<TItem, TItem, bool> compareKeyFunc, Func<TItem, TItem, bool> compareItemFunc, out TCollection added, out TCollection deleted, out TCollection changed)
			where TCollection : IList<TItem>, new()
		{
			var synced = new TCollection();
			added = new TCollection();
			deleted = new TCollection();
			changed = new TCollection();

			// Copy target items to modify
			var targetCopy = new TCollection();
			targetCopy.AddRange(target);

			foreach (var sourceItem in source)
			{
				var notFound = true;
				for (var targetIndex = 0; targetIndex < targetCopy.Count; targetIndex++)
				{
					var targetItem = targetCopy[targetIndex];
					if (compareKeyFunc(sourceItem, targetItem))
					{
						// Removing the matched item means each target item can pair with at most
						// one source item. With duplicates, the second equal source item matches
						// the next copy or lands in 'added'.
						targetCopy.RemoveAt(targetIndex);
						if (compareItemFunc(sourceItem, targetItem))
						{
							synced.Add(sourceItem);
						}
						else
						{
							changed.Add(sourceItem);
						}
						notFound = false;
						// Stopping right after RemoveAt keeps the loop from reading an index that
						// has shifted.
						break;
					}
				}

				if (notFound)
				{
					added.Add(sourceItem);
				}
			}
			deleted.AddRange(targetCopy);

			return synced;
		}

		/// <summary>
		/// Useful for comparing bytes that can only have values between 1-255
		/// </summary>
		public static byte GetNextValue(this HashSet<byte> collection)
		{
			//Notice Start at 1. Value 0 is returned if we can't find a number.
			for (int i = 1; i <= 255; i++)
			{
				if (!collection.Contains((byte)i))
				{
					return (byte)i;
				}
			}
			return 0;
		}

		public static bool IsNullOrEmpty(ICollection collection)
		{
			return collection == null || collection.Count == 0;
		}

		/// <summary>
		/// Gets the element that follows the first element matching the predicate
		/// </summary>
		public static T Next<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			var found = false;
			foreach (var item in source)
			{
				if (found)
				{
					return item;
				}

				if (predicate(item))
				{
					found = true;
				}
			}
			// Default is returned both when nothing matches and when the match is the last
			// element.
			return default;
		}

		public static int RemoveFirst<T>(this List<T> collection, Predicate<T> match)
		{
			for (var i = 0; i < collection.Count; i++)
			{
				var item = collection[i];
				if (match(item))
				{
					collection.RemoveAt(i);
					// Returns the index the item had before removal, or -1 when nothing matched.
					return i;
				}
			}
			return -1;
		}

		public static string ToCsv<T>(this IEnumerable<T> source)
		{
			return source.ToSeparatedString(", ");
		}

		public static string ToCsv<T>(this IEnumerable<T> source, Func<T, string> stringFunc)
		{
			return source.ToSeparatedString(", ", stringFunc);
		}

		public static HashSet<T> ToHashSet<T>(this IEnumerable<T> source)
		{
			return new HashSet<T>(source);
		}

		public static HashSet<TKey> ToHashSet<TElement, TKey>(this IEnumerable<TElement> source, Func<TElement, TKey> keySelector)
		{
			return new HashSet<TKey>(source.Select(keySelector));
		}

		public static string ToSeparatedString<T>(this IList<T> source, char separator)
		{
			return source.ToSeparatedString(separator.ToString());
		}

		public static string ToSeparatedString<T>(this IEnumerable<T> source, string separator)
		{
			return source.ToSeparatedString(separator, (i) => i.ToString());
		}

		public static string ToSeparatedString<T>(this IEnumerable<T> source, string separator, Func<T, string> stringFunc)
		{
			var builder = new StringBuilder();
			// The separator goes only between items. An empty source gives an empty string.
			var addSeparator = false;
			foreach (var item in source)
			{
				if (addSeparator)
				{
					builder.Append(separator);
				}
				else
				{
					addSeparator = true;
				}
				builder.Append(stringFunc(item));
			}
			return builder.ToString();
		}

		/// <summary> 
		/// Traverse the elements of a graph depth-first. 
		/// </summary> 
		/// <param name="items">The parent element</param> 
		/// <param name="childSelector">Function to select children</param>
		/// <returns>All child items</returns>
		public static IEnumerable<T> Traverse<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> childSelector)
		{
			// The stack starts with the root items and pops them last-first, so for roots [A, B],
			// B and its whole subtree are yielded before A.
			var stack = new Stack<T>(items);
			while (stack.Any())
			{
				var next = stack.Pop();
				yield return next;
				if (childSelector(next) != null)
				{
					foreach (var child in childSelector(next))
					{
						// Children are pushed in order and popped in reverse, so the last child is
						// visited first. A child's subtree is finished before its earlier
						// siblings.
						stack.Push(child);
					}
				}
			}
		}
	}
}
