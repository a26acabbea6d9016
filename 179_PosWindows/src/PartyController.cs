/*
 * Holds the register's current party. Switching it locks the party on the server when more than
 * one terminal exists, raises CurrentPartyChanged, and then moves TableController and
 * OrderController to the party's table and first order. The _settingParty flag makes the nested
 * call that OrderController.SetCurrent makes back into this class a no-op. RelockParty takes the
 * lock again for the current party after a connectivity change.
 */
using System;
using System.Linq;
using Pos.Client;
using Pos.State;
using Pos.Windows.Exceptions;

namespace Pos.Windows
{
    public class CurrentPartyChangedEventArgs : EventArgs
    {
        private Party _oldParty;
        private Party _newParty;

        public Party OldParty { get { return _oldParty; } }
        public Party NewParty { get { return _newParty; } }

        public CurrentPartyChangedEventArgs(Party oldParty, Party newParty)
        {
            _oldParty = oldParty;
            _newParty = newParty;
        }
    }

    public static class PartyController
    {
        /// <summary>
        /// Set while a switch is running, so re-entrant calls return true at once.
        /// </summary>
        private static bool _settingParty;
        private static Party _currentParty;

        public static Party GetCurrent()
        {
            return _currentParty;
        }

        public static bool SetCurrent(Party party)
        {
            return SetCurrent(party, false);
        }

        /// <summary>
        /// Returns true when nothing changes or the call is re-entrant; false only when the lock is
        /// refused.
        /// </summary>
        public static bool SetCurrent(Party party, bool suppressErrors)
        {
            if (!_settingParty && _currentParty != party)
            {
                _settingParty = true;
                Party oldParty = _currentParty;
                ClientInterface clientInterface = PosWindowsClient.ClientInterface;
                // A null party is locked as id 0.
                long partyId = party == null ? 0 : party.Id;

                try
                {
                    // With a single terminal nobody else can hold the party, so no lock is taken.
                    if (clientInterface.Terminals.Count > 1)
                    {
                        try
                        {
                            clientInterface.LockParty(partyId);
                        }
                        catch (ClientException ce)
                        {
                            if (!suppressErrors)
                            {
                                PosClientMessageBox.Show(ce.Message);
                            }

                            // On failure _currentParty keeps its old value and no event is raised.
                            return false;
                        }
                    }

                    // Stored before the event and the table and order updates, so their handlers
                    // already see the new party.
                    _currentParty = party;

                    if (CurrentPartyChanged != null)
                    {
                        CurrentPartyChangedEventArgs eventArgs = new CurrentPartyChangedEventArgs(oldParty, _currentParty);
                        CurrentPartyChanged.Invoke(null, eventArgs);
                    }

                    // Set the table (or clear it if the new party has no table)
                    TableController.SetCurrent(party == null || party.TableId == 0 ? null : clientInterface.Tables.GetById(party.TableId));

                    // Set the order
                    OrderController.SetCurrent(party != null ? party.Orders.Values.FirstOrDefault() : null, false);
                }
                finally
                {
                    _settingParty = false;
                }
            }

            return true;
        }

        /// <summary>
        /// Any exception from the lock is swallowed, so this call never fails.
        /// </summary>
        public static void RelockParty(Party party)
        {
            if (party != null && _currentParty == party)
            {
                ClientInterface clientInterface = PosWindowsClient.ClientInterface;
                if (clientInterface.Terminals.Count > 1)
                {
                    try
                    {
                        clientInterface.LockParty(party.Id);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public static event EventHandler<CurrentPartyChangedEventArgs> CurrentPartyChanged;
    }
}
