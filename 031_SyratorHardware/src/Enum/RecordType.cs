namespace Syrator.Hardware.Enum
{

    /// <summary>
    /// Each member name is written into records with ToString as the two-letter record code.
    /// Renaming a member changes what the display receives.
    /// </summary>
    public enum RecordType
    {
        /// <summary>
        /// Start Order Event message
        /// </summary>
        SO,

        /// <summary>
        /// Add Item Event message
        /// </summary>
        AI, //SELL

        /// <summary>
        /// Delete Item Event message
        /// </summary>
        DI,

        /// <summary>
        /// Update Item Event message
        /// </summary>
        UI,

        /// <summary>
        /// Add item Modifier Event Message
        /// </summary>
        AM,

        /// <summary>
        /// Delete Modifier Event  Message
        /// </summary>
        DM,

        /// <summary>
        /// Update Modifier Event Message
        /// </summary>
        UM,

        /// <summary>
        /// Add Activity Event Message
        /// </summary>
        AD,

        /// <summary>
        /// Delete Activity Event Message
        /// </summary>
        DD,

        /// <summary>
        /// Update Activity Event Message
        /// </summary>
        UD,

        /// <summary>
        /// Update Transaction Totals – Touch Screen
        /// </summary>
        TT,

        /// <summary>
        /// End Order
        /// </summary>
        EO,

        /// <summary>
        /// Cancel Order
        /// </summary>
        CO,

        /// <summary>
        /// Delete All
        /// </summary>
        DA
    }
}
