/*
 * Describes a menu-item navigator that adds no data of its own and only sets defaults: a template
 * with a default font, empty buttons and 0.75 opacity.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class PanelMenuItemNavigator : PanelButtonNavigator
    {
        public PanelMenuItemNavigator() : base(PanelControlType.MenuItemNavigator)
        {
            ButtonTemplate              = new PanelButtonTemplate { Font = new FontInfo() };
            PanelButtons                = new PanelButtons();
            BackgroundOpacity = 0.75;
        }
    }
}
