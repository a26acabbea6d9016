#region

using System.Collections.Generic;
using System.Linq;

#endregion

namespace Pos
{
    /// <summary>
    ///     Class that implements IEqualityComparer allowing comparison of modifiers
    /// </summary>
    public class ModifierComparer : IEqualityComparer<IModifier>
    {
        #region Public Methods

        /// <summary>
        ///     Compares modifiers
        /// </summary>
        /// <param name="x">Modifier 1</param>
        /// <param name="y">Modifier 2</param>
        /// <returns>True if they are considered equal, false otherwise</returns>
        public bool Equals(IModifier x, IModifier y)
        {
            if (x == y)
            {
                return true;
            }

            // Descriptions are compared after trimming, so surrounding spaces do not make
            // modifiers differ; both descriptions must be non-null here.
            bool descMatch = x.Description.Trim() == y.Description.Trim() && x.ModifierCodeId == y.ModifierCodeId;
            // Children are sorted by ItemId before comparing, so their order does not matter, and
            // each child is compared with these same rules.
            bool childrenMatch =
                x.Modifiers.OrderBy(m => m.ItemId)
                    .SequenceEqual(y.Modifiers.OrderBy(m => m.ItemId), new ModifierComparer());

            return descMatch && childrenMatch;
        }

        /// <summary>
        ///     Gets the hash code of a modifier
        /// </summary>
        /// <param name="modifier">Modifier</param>
        /// <returns>Returns hash code</returns>
        public int GetHashCode(IModifier modifier)
        {
            // The hash uses the trimmed description and ModifierCodeId, as Equals does.
            int hashDescription = modifier.Description == null ? 0 : modifier.Description.Trim().GetHashCode();
            int hashItemId = modifier.ModifierCodeId.GetHashCode();

            return hashDescription ^ hashItemId;
        }

        #endregion
    }
}
