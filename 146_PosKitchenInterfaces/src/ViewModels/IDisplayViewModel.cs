/*
 * Declares the contract shared by the display view models, which the order card and item display
 * interfaces extend. It covers paging and item position state, activity and visibility,
 * orientation, and the bump bar and view status bar it exposes. Initialize takes the primary flag
 * and the orientation, and Update and UpdateProperties are the refresh entry points.
 */
using Pos.Kitchen.Interfaces.Enums;
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IDisplayViewModel : IDisposable
    {
        Color ActiveViewBorderColor { get; set; }

        IBumpBarViewModel BumpBarViewModel { get; }

        int CurrentPageIndex { get; }

        /// <summary>
        /// Callers can set this, while ViewType is read-only.
        /// </summary>
        DisplayViewType DisplayingViewType { get; set; }

        /// <summary>
        /// FirstItemPosition and LastItemPosition are read-only here, while the status bar
        /// interfaces declare settable properties of the same names.
        /// </summary>
        int FirstItemPosition { get; }

        bool IsActive { get; set; }

        bool IsItemModeEnabled { get; }

        bool IsPrimaryView { get; }

        bool IsSplitScreenEnabled { get; }

        int ItemIndexToDisplay { get; }

        int LastItemPosition { get; }

        int OrderCount { get; }

        ViewOrientationType Orientation { get; }

        int PageCount { get; }

        bool Show { get; set; }

        bool ShowNoOrdersOverlay { get; }

        UserInputType UserInput { get; }

        int ViewId { get; }

        IViewStatusBarViewModel ViewStatusBarViewModel { get; }

        DisplayViewType ViewType { get; }

        event PropertyChangedEventHandler PropertyChanged;

        void Initialize(bool isPrimary, ViewOrientationType orientation);

        void Update();

        void UpdateProperties();
    }
}
