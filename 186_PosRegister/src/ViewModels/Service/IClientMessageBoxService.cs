/*
 * Message box and numeric pad prompts. Show overloads take an optional owner window, button and
 * icon types, and a timeout that defaults to 0. The currency prompts return a bool and pass the
 * entered text out.
 */
using System.Windows;
using Pos;
using Pos.Windows;
using Pos.Windows.Enums;

namespace Pos.Register.ViewModels.Service
{
    public interface IClientMessageBoxService
    {
        bool GetCurrencyFromNumericPadModal(PosBaseWindow owner, string title, string defaultValue, out string startingBankValue);
        MessageBoxResult Show(PosBaseWindow owner, string message, MessageBoxButtonType buttons, MessageBoxIconType icon, int timeout = 0);
        /// <summary>
        /// Unlike the first currency prompt, this one takes a decimal default, a precision, and a
        /// bool named v2.
        /// </summary>
        bool GetCurrencyFromNumericPadModal(PosBaseWindow owner, string prompt, decimal defaultCash, int precision, bool v2, out string declaredCashValue);
        void Show(string selectACashDrawer);
        MessageBoxResult Show(string message, int timeout = 0);
        MessageBoxResult Show(string v, MessageBoxButtonType yesNo);
    }
}
