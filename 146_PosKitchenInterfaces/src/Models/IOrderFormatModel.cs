/*
 * Describes a timer format entry: an id, seconds stored as a short, a color and animation flags,
 * and a method that returns the seconds as text.
 */
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.Models;

public interface IOrderFormatModel
{
    int Id { get; set; }
    short Seconds { get; set; }
    Color TimerColor { get; set; }
    bool UseAnimation { get; set; }
    bool UseFlashTimer { get; set; }
    string GetSecondsFormattedText();
}
