using Syrator.Core;
using Pos.Utilities;

namespace Pos.Loyalty.Fenletec
{
    #region Class: UserLookupTuple
    public class UserLookupTuple
    {
        #region Properties

        /// <summary>
        /// The method by which to look-up the user.
        /// </summary>
        public UserLookupMode Mode { get; }

        /// <summary>
        /// The data to look-up.
        /// </summary>
        public string Text { get; }
        #endregion

        #region ctor

        public UserLookupTuple(UserLookupMode mode, string text)
        {
            // Rejects null or empty text at construction, so Text is always non-empty afterwards.
            Guard.ArgumentNotNullOrEmpty(text, "text");
            this.Mode = mode;
            this.Text = text;
        }
        #endregion
    }
    #endregion
}
