/*
 * Searches the WPF visual tree through VisualTreeHelper. It can go upward to the nearest ancestor
 * of a type, or downward, lazily, to every descendant of a type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Pos.Common.Mvvm.Helpers
{
    /// <summary>
    /// Walks the visual tree up to an ancestor or down to the descendants of a type.
    /// </summary>
    public static class VisualHelper
    {
        public static T FindUpVisualTree<T>(DependencyObject element) where T : DependencyObject
        {
            // Starts at the parent, so the element itself never matches. Returns null for a null
            // element or when the root is reached without a match.
            var current = element == null ? null : VisualTreeHelper.GetParent(element);
            while (current != null && !(current is T))
            {
                current = VisualTreeHelper.GetParent(current);
            }

            return current as T;
        }

        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject element) where T : DependencyObject
        {
            if (element == null)
            {
                yield break;
            }

            // Searches depth-first: each child is yielded before its own descendants, and the
            // search continues below children that match.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T found)
                {
                    yield return found;
                }

                foreach (var descendant in FindVisualChildren<T>(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
