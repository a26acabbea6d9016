/*
 * Holds the card number being typed and tells the OK command to check itself again on each change,
 * so OK is enabled only while the text is not empty.
 */
using Pos.Windows.ViewModels;

namespace Pos.Loyalty.Givex
{
    /// <summary>
    /// The card number entered in AccountLookupWindow; OK needs one.
    /// </summary>
    public class AccountLookupViewModel : DialogViewModel
    {
        private string _lookupText;

        public string LookupText
        {
            get { return _lookupText; }
            set
            {
                // The command is told to check itself again only when SetProperty reports a
                // change.
                if (SetProperty(ref _lookupText, value))
                {
                    RaiseCanExecuteOkCommandChanged();
                }
            }
        }

        protected override bool CanExecuteOkCommand(object state)
        {
            return !string.IsNullOrEmpty(LookupText);
        }
    }
}
