namespace Pos.Windows.Constants
{
    /// <summary>
    /// Constant values used within the application.
    /// </summary>
    public class AudioConstants
    {
        /// <summary>
        /// The character that separates two pieces of an audio file name.
        /// </summary>
        /// <remarks>
        /// For example, the file "OneThirdNoteRest_92_48000Hz_2chan.wav" has <see cref="FileSegmentDelimiter"/>
        /// as the '_' character. The file names are split based on the '_' character to determine the
        /// tempo and note duration.
        /// </remarks>
        public const char FileSegmentDelimiter = '_';

        /// <summary>
        /// The folder where the property audio files reside, relative to the executable location.
        /// </summary>
        public const string FolderLocation = @"Audio\";

        /// <summary>
        /// The file extension for property audio files.
        /// </summary>
        public const string WaveExtension = "wav";

        /// <summary>
        /// The number of milliseconds to delay before playing an audio file.
        /// </summary>
        public const int AudioPlaybackDelay = 500;
    }
}
