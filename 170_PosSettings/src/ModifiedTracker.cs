using Pos.Settings.Interfaces;

namespace Pos.Settings
{
    public class ModifiedTracker : ISetPropertyBehavior, IModifiedStatus
    {
        public bool IsModified { get; private set; }

        /// <summary>
        /// Once any change is seen the flag stays set; setting a value back never clears it.
        /// </summary>
        public virtual void SetProperty<T>(object owner, T oldValue, T newValue, string propertyName)
        {
            // fast path -- already dirty, so no need to compare any more
            if (IsModified)
                return;

            // compare and mark as modified
            if (!Equals(oldValue, newValue))
                IsModified = true;
        }
    }
}
