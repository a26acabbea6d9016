/*
 * Handles a clicked PanelControl, returning a bool, or a button behavior with its parameter text.
 */
using Pos.State;

namespace Pos.Windows.Interfaces
{
    public interface IControlClickHandler
    {
        bool ProcessControlClick(PanelControl control);

        void ProcessControlEvent(ButtonBehavior behavior, string parametersText);
    }
}
