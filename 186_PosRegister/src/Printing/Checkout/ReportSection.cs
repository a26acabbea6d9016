/*
 * Collects header, item and footer lines as IPrintable objects and prints them in that order.
 * Amounts are formatted as currency with the given NumberFormatInfo. With zero suppression on, the
 * amount AddItem overloads drop zero lines, while ForceAddItem and the header and footer adds keep
 * them. Only the items decide whether the section prints. Because a section is itself an
 * IPrintable, it can be nested as an item of another section, which it forces to print only when
 * its own items force.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Pos.Register.Printing.Checkout
{
    internal class ReportSection : IPrintable
    {
        private readonly System.Globalization.NumberFormatInfo _currencyFormat;

        private readonly List<IPrintable> _footer;
        private readonly List<IPrintable> _header;
        private readonly bool _suppressZeroAmounts;
        private readonly List<IPrintable> _items;

        /// <summary>
        /// With suppression on, 0.00 returns false and the line is skipped; with suppression off,
        /// every amount prints.
        /// </summary>
        private bool ShouldPrintAmount(decimal amount) => !_suppressZeroAmounts || amount != decimal.Zero;

        internal ReportSection(System.Globalization.NumberFormatInfo currencyFormat, bool supressZeroAmounts)
        {
            _currencyFormat = currencyFormat;
            _suppressZeroAmounts = supressZeroAmounts;
            _footer = new List<IPrintable>();
            _header = new List<IPrintable>();
            _items = new List<IPrintable>();
        }

        public void AddEmptyLine()
        {
            _items.Add(new NewLine());
        }

        public void AddEmptyLineToFooter()
        {
            _footer.Add(new NewLine());
        }

        /// <summary>
        /// There is no zero check here, and the added LeftRight always makes the section print.
        /// </summary>
        internal void AddItem(string left, string right)
        {
            _items.Add(new LeftRight(left, right));
        }

        internal void AddItem(string left, decimal rightAmount)
        {
            if (ShouldPrintAmount(rightAmount))
            {
                _items.Add(new LeftRight(left, rightAmount.ToString("C", _currencyFormat)));
            }
        }

        internal void AddItem(string left, decimal rightAmount, Func<decimal, string> amountFormat)
        {
            if (ShouldPrintAmount(rightAmount))
            {
                // The caller's formatter replaces the currency format, but zero suppression still
                // applies.
                _items.Add(new LeftRight(left, amountFormat.Invoke(rightAmount)));
            }
        }

        internal void AddFillLine(char fillChar)
        {
            _items.Add(new FillLine(fillChar));
        }

        internal void AddSubsection(ReportSection subSection)
        {
            _items.Add(subSection);
        }

        internal void AddFooter(string left, decimal rightAmount)
        {
            _footer.Add(new LeftRight(left, rightAmount.ToString("C", _currencyFormat)));
        }

        internal void AddFooter(string left, string right)
        {
            _footer.Add(new LeftRight(left, right));
        }

        internal void AddFooter(string left)
        {
            _footer.Add(new Left(left));
        }

        internal void AddHeader(string left, decimal rightAmount)
        {
            _header.Add(new LeftRight(left, rightAmount.ToString("C", _currencyFormat)));
        }

        internal void AddHeader(string left)
        {
            _header.Add(new Left(left));
        }

        internal void AddEmptyLineToHeader()
        {
            _header.Add(new NewLine());
        }

        /// <summary>
        /// Skips the zero check, so a 0.00 total still prints and forces the section to print.
        /// </summary>
        internal void ForceAddItem(string left, decimal rightAmount)
        {
            _items.Add(new LeftRight(left, rightAmount.ToString("C", _currencyFormat)));
        }

        internal void FillFooterLine(char filler)
        {
            _footer.Add(new FillLine(filler));
        }

        public void Print(PrintJob printJob)
        {
            // Header and footer lines are ignored by this check. A section whose items are empty,
            // or only blank and fill lines, prints nothing, not even its header.
            if (!ShouldForceToPrint())
                return;

            foreach (var item in _header)
                item.Print(printJob);

            foreach (var item in _items)
                item.Print(printJob);

            foreach (var item in _footer)
                item.Print(printJob);
        }

        public bool ShouldForceToPrint() { return _items.Any(x => x.ShouldForceToPrint()); }
    } // internal class ReportSection : IPrintable
} // namespace Pos.Register.Printing.Checkout
