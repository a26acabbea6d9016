/*
 * Prompts for a numeric contact value in a modal pad and stores it on the current party through
 * the client interface, returning true only when the value was saved. Cancelling, leaving the pad
 * empty, having no current party, or a ClientException from the save each return false, and the
 * last two also show a message.
 */
using System.Windows;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.Windows.Ordering.Resources;
using Syrator.Services;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering.PosActions
{
    class SetPartyContactDataOperationHandler
    {
        private readonly Window _ownerWindow;
        private readonly SetPartyContactDataParameters _parameters;

        internal SetPartyContactDataOperationHandler(Window ownerWindow, SetPartyContactDataParameters parameters)
        {
            _ownerWindow = ownerWindow;
            _parameters = parameters;
        }

        internal bool Execute()
        {
            NumericPadModal findForm = new NumericPadModal
            {
                Title = UserMessages.EnterContactInformation
            };

            // Whole numbers only, up to ten digits: 0 through 9999999999.
            findForm.NumericPad.DecimalPrecision = 0;
            findForm.NumericPad.MaxDigits = 10;
            findForm.NumericPad.MaxRange = 9999999999;
            findForm.NumericPad.MinRange = 0;
            findForm.Owner = _ownerWindow;

            // The party is looked up only after input, so a missing party is reported after the
            // user has typed a value.
            if (!findForm.Show() || string.IsNullOrEmpty(findForm.NumericPad.Value))
            {
                return false;
            }
            
            string contactData = findForm.NumericPad.Value;
            var contactMethod = _parameters.ContactMethod;

            var party = PartyController.GetCurrent();
            if (party == null)
            {
                PosClientMessageBox.Show(UserMessages.NoCurrentParty);
                return false;
            }

            var clientInterface = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IClientInterface>();

            try
            {
                // Only ClientException is caught and shown; any other exception leaves Execute.
                clientInterface.SetPartyContactData(party.Id, contactMethod, contactData);
            }
            catch (Exceptions.ClientException e)
            {
                PosClientMessageBox.Show(e.Message);
                return false;
            }

            return true;
        }
    }
}
