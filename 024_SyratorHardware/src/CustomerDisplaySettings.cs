/*
 * Holds connection and layout options for a display; the constructor defaults to port 1, 9600 baud
 * and 20 columns, leaving Location null.
 */
namespace Syrator.Hardware
{
    public class CustomerDisplaySettings
    {
        public int ComPort { get; set; }

        public int BaudRate { get; set; }

        public int DisplayWidth { get; set; }

        public string Location { get; set; }

        public CustomerDisplaySettings()
        {
            ComPort = 1;
            BaudRate = 9600;
            DisplayWidth = 20;
        }
    }
}
