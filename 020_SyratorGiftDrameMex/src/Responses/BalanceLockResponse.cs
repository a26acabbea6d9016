/*
 * Parses a prepaid response exactly as PrepaidResponse does and also keeps the HoldInfo text from
 * the additional amounts group as LockNumber.
 */
namespace Syrator.Gift.DrameMex.Responses
{
    #region


    #endregion

    internal class BalanceLockResponse : PrepaidResponse
    {
        #region Fields

        private string _lockNumber;

        #endregion

        #region Properties

        internal string LockNumber
        {
            get
            {
                return _lockNumber;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs for every child of each parsed group; with several HoldInfo elements the last wins,
        /// and with none LockNumber stays null.
        /// </summary>
        protected override void OnGroupElementRead(string groupName, string elementName, string elementValue)
        {
            if (groupName == "AddtlAmtGrp")
                if (elementName == "HoldInfo")
                    _lockNumber = elementValue;

            base.OnGroupElementRead(groupName, elementName, elementValue);
        }

        #endregion
    }
}
