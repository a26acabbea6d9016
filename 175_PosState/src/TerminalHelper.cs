/*
 * Maps a terminal id to its configured number, returning the id itself when no terminal matches.
 */
using Pos.Settings;

namespace Pos.State
{
    public static class TerminalHelper
    {
        public static int GetNumber(int id, ILocationSettings settings)
        {
            Clients.Terminal terminal = settings.Terminals.GetById(id);

            return terminal == null ? id : terminal.Number;
        }
    }
}
