/*
 * Holds one timer colour step of an order format: its id, the seconds it starts at, its colour and
 * whether it animates or flashes. Each setter goes through the base class's SetProperty, and the
 * seconds are formatted by the same KitchenOrderFormat that the settings use.
 */
using System.Windows.Media;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// A timer color of a kitchen queue's order format, from the number of seconds an order has
    /// been shown.
    /// </summary>
    public class OrderFormatModel : ComputedBindableBase, IOrderFormatModel
    {
        private int _id;
        /// <summary>
        /// A short, so the highest threshold it can hold is 32767 seconds.
        /// </summary>
        private short _seconds;
        private Color _timerColor;
        private bool _useAnimation;
        private bool _useFlashTimer;

        public int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public short Seconds
        {
            get => _seconds;
            set => SetProperty(ref _seconds, value);
        }

        public Color TimerColor
        {
            get => _timerColor;
            set => SetProperty(ref _timerColor, value);
        }

        public bool UseAnimation
        {
            get => _useAnimation;
            set => SetProperty(ref _useAnimation, value);
        }

        public bool UseFlashTimer
        {
            get => _useFlashTimer;
            set => SetProperty(ref _useFlashTimer, value);
        }

        /// <summary>
        /// Assigns the backing fields directly, so building a model goes through no setter.
        /// </summary>
        public OrderFormatModel(int id, short seconds, Color timerColor, bool useAnimation, bool useFlashTimer)
        {
            _id = id;
            _seconds = seconds;
            _timerColor = timerColor;
            _useAnimation = useAnimation;
            _useFlashTimer = useFlashTimer;
        }

        /// <summary>
        /// The seconds as the settings show them, for example "2:05".
        /// </summary>
        public string GetSecondsFormattedText()
        {
            // A throwaway format is built only for its SecondsFormatted text, so the model and the
            // settings show the same seconds the same way.
            return new KitchenOrderFormat { Seconds = Seconds }.SecondsFormatted;
        }
    }
}
