/*
 * Pairs a Printer with two read-only flags, IsAllItem and IsRerouted, which are fixed at
 * construction. ChitItemPrinters is a list of these pairs; it can start empty or from an existing
 * sequence.
 */
using System.Collections.Generic;

namespace Pos.Register.Printing
{
  internal class ChitItemPrinter
  {
    #region Private Fields

    private readonly bool _isAllItem;
    private readonly bool _isRerouted;
    private readonly Printer _printer;

    #endregion
    #region Properties

    internal bool IsAllItem => _isAllItem;
    internal bool IsRerouted => _isRerouted;
    internal Printer Printer => _printer;

    #endregion
    #region Construction

    /// <summary>
    /// Nothing is checked here, and each argument is stored as given.
    /// </summary>
    internal ChitItemPrinter(Printer printer, bool isAllItem, bool isRerouted)
    {
      _printer = printer;
      _isAllItem = isAllItem;
      _isRerouted = isRerouted;
    }

    #endregion
  }

  internal class ChitItemPrinters : List<ChitItemPrinter>
  {
    #region Construction

    internal ChitItemPrinters() { }
    internal ChitItemPrinters(IEnumerable<ChitItemPrinter> collection)
      : base(collection) { }

    #endregion
  }
}
