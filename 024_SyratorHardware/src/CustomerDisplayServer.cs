/*
 * Abstract contract for customer display drivers: setup from settings, opening and closing the
 * device, clearing, a one-message call and a two-line update, with subclasses setting
 * DisplayWidth.
 */
namespace Syrator.Hardware
{
    public abstract class CustomerDisplayServer
    {
        protected CustomerDisplayServer()
        {
        }

        /// <summary>
        /// Gets the display width.
        /// </summary>
        public int DisplayWidth { get; protected set; }

        public abstract void Initialize(CustomerDisplaySettings settings);

        public abstract void Open();

        public abstract bool Close();

        public abstract void ClearDisplay();

        public abstract void ScrollMessage(string message);

        public abstract void UpdateDisplay(string upper, string lower);
    }
}
