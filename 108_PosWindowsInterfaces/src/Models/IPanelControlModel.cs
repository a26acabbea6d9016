/*
 * Layout and state of one panel control: its type, its position and size as short integers, corner
 * radius, shadow, stacking order and id, plus flags for deletion, locking and overriding.
 */
using Pos.Windows.Interfaces.Enums;

namespace Pos.Windows.Interfaces.Models
{
    public interface IPanelControlModel
    {
        #region Properties

        /// <summary>
        /// ControlType is get-only, while every other member is settable.
        /// </summary>
        PanelControlType ControlType { get; }

        sbyte ControlStyle { get; set; }

        bool IsCanBeDeleted { get; set; }

        short Left { get; set; }

        short Top { get; set; }

        short Width { get; set; }

        short Height { get; set; }

        byte CornerRadius { get; set; }

        bool ShadowEnabled { get; set; }

        short ZOrder { get; set; }

        int Id { get; set; }

        bool IsDeleted { get; set; }

        bool IsLocked { get; set; }

        bool IsOverridden { get; set; }

        string Name { get; set; }
        #endregion
    }
}
