/*
 * Exposes one table to scripts: assigning CurrentTable also looks up and caches that table's state
 * from the client interface, and Id and IsSeated read from these cached fields. Both readers run
 * through ExceptionProtect, which records any failure on the host before rethrowing.
 */
using System.Runtime.InteropServices;
using System.Windows;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering.Scripting
{
    /// <summary>
    /// Provides access to a table object.
    /// </summary>
    [ComVisible(true)]
    public class ScriptableTable : ScriptableObject
    {
        #region --- Members / Properties ---

        private Pos.Table _currentTable;
        private Pos.State.TableState _currentTableState;

        internal Pos.Table CurrentTable
        {
            get { return _currentTable; }
            set
            {
                _currentTable = value;
                // The state is looked up only when a table is assigned, and assigning null clears
                // the cached state as well.
                _currentTableState = _currentTable == null ? null : PosWindowsClient.ClientInterface.GetTableState(_currentTable.Id);
            }
        }

        /// <summary>
        /// Returns the unique identifier of the current table.
        /// </summary>
        public int Id
        {
            get
            {
                int result = 0;
                // With no table assigned this access throws, so the exception is stored and
                // rethrown instead of returning 0.
                ExceptionProtect(() => result = CurrentTable.Id);
                return result;
            }
        }

        #endregion

        #region --- Constructors ---

        internal ScriptableTable(IScriptHost host) : base(host)
        {
        }

        #endregion

        #region --- Methods ---

        public bool IsSeated()
        {
            bool result = false;
            // Throws when no table state is cached, as after assigning null, rather than returning
            // false.
            ExceptionProtect(() => result = _currentTableState.IsSeated);
            return result;
        }
        #endregion
    }
}
