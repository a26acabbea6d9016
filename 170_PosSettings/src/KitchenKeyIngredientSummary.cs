/*
 * Holds the display settings for a key-ingredient summary panel: grid columns and rows, display
 * location, text height, screen share, an empty-bin flag, five colors and the list of
 * KeyIngredientSummary cells. Scalar properties route their setters through SetProperty, while the
 * list and colors are plain auto-properties. Read and Write form a matched pair over one binary
 * layout: base fields, six scalars, a count-prefixed list of cells, then five colors. Any field
 * added to one method has to be added to the other at the same position, or every later value in
 * the stream is misread.
 */
using System;
namespace Pos.Settings
{
    using Syrator.Foundation;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// The DataContract attribute makes DataContractSerializer include only the [DataMember]
    /// properties; the binary Read/Write path below is separate and lists its fields by hand.
    /// </summary>
    [DataContract()]
    public class KitchenKeyIngredientSummary : NamedSettingsObject
    {
        /// <summary>
        /// Backing fields for the scalar settings; Read assigns them directly, so loading does not
        /// go through SetProperty.
        /// </summary>
        private int _columns;
        private KeyIngredientSummaryDisplayLocation _displayLocation;
        private int _heightPercentage;
        private int _rows;
        private bool _showEmptyBin;
        private int _screenPercentage;

        #region Serializable Fields

        /// <summary>
        /// Key Ingredient Summary Columns
        /// </summary>
        [DataMember()] public int KeyIngredientSummaryColumns
        {
            get
            {
                return this._columns;
            }
            set
            {
                // The string passed to SetProperty is this property's name; keep the two equal if
                // the property is renamed.
                this.SetProperty(ref this._columns, value, "KeyIngredientSummaryColumns");
            }
        }

        /// <summary>
        /// Key Ingredient Summary Display Location
        /// </summary>
        [DataMember()] public KeyIngredientSummaryDisplayLocation KeyIngredientSummaryDisplayLocation
        {
            get
            {
                return this._displayLocation;
            }
            set
            {
                this.SetProperty(ref this._displayLocation, value, "KeyIngredientSummaryDisplayLocation");
            }
        }

        /// <summary>
        /// Key Ingredient Summary Text Height Screen Percentage
        /// </summary>
        [DataMember()] public int KeyIngredientSummaryTextHeightPercentage
        {
            get
            {
                return this._heightPercentage;
            }
            set
            {
                this.SetProperty(ref this._heightPercentage, value, "KeyIngredientSummaryTextHeightPercentage");
            }
        }

        /// <summary>
        /// Key Ingredient Summary Rows
        /// </summary>
        [DataMember()] public int KeyIngredientSummaryRows
        {
            get
            {
                return this._rows;
            }
            set
            {
                this.SetProperty(ref this._rows, value, "KeyIngredientSummaryRows");
            }
        }

        /// <summary>
        /// Show Empty Bin
        /// </summary>
        [DataMember()] public bool ShowEmptyBin
        {
            get
            {
                return this._showEmptyBin;
            }
            set
            {
                this.SetProperty(ref this._showEmptyBin, value, "ShowEmptyBin");
            }
        }

        /// <summary>
        /// Key Ingredient Summary Screen Percentage
        /// </summary>
        [DataMember()] public int KeyIngredientSummaryScreenPercentage
        {
            get
            {
                return this._screenPercentage;
            }
            set
            {
                this.SetProperty(ref this._screenPercentage, value, "KeyIngredientSummaryScreenPercentage");
            }
        }

        /// <summary>
        /// Key Ingredient Summaries
        /// </summary>
        [DataMember()] public System.Collections.Generic.List<KeyIngredientSummary> KeyIngredientSummaries
        {
            // Not routed through SetProperty, and Read replaces the whole list instead of filling
            // the existing one, so references held to the old list stop tracking this object after
            // a load.
            get; set;
        }

        /// <summary>
        /// Key Ingredient Summary Border Color
        /// </summary>
        [DataMember()] public Color KeyIngredientSummaryBorderColor
        {
            // Like the other colors, a plain auto-property that Read replaces with a freshly read
            // object.
            get; set;
        }

        /// <summary>
        /// Key Ingredient Summary Count Background Color
        /// </summary>
        [DataMember()] public Color KeyIngredientSummaryCountBackgroundColor
        {
            get; set;
        }

        /// <summary>
        /// Key Ingredient Summary Count Color
        /// </summary>
        [DataMember()] public Color KeyIngredientSummaryCountColor
        {
            get; set;
        }

        /// <summary>
        /// Key Ingredient Summary Text Background Color
        /// </summary>
        [DataMember()] public Color KeyIngredientSummaryTextBackgroundColor
        {
            get; set;
        }

        /// <summary>
        /// Key Ingredient Summary Text Color
        /// </summary>
        [DataMember()] public Color KeyIngredientSummaryTextColor
        {
            get; set;
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public KitchenKeyIngredientSummary()
        {
            // Creating the list and colors here lets Write run on an instance that was never read:
            // Count on an empty list gives 0 and the loop writes nothing.
            this.KeyIngredientSummaries = new System.Collections.Generic.List<KeyIngredientSummary>();
            this.KeyIngredientSummaryTextBackgroundColor = new Color();
            this.KeyIngredientSummaryTextColor = new Color();
            this.KeyIngredientSummaryBorderColor = new Color();
            this.KeyIngredientSummaryCountColor = new Color();
            this.KeyIngredientSummaryCountBackgroundColor = new Color();
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader">Reader to use</param>
        protected override void Read(IReader reader)
        {
            // The base class fields come first in the stream, matching base.Write at the top of
            // Write.
            base.Read(reader);

            this._columns = reader.ReadInt32();
            // The enum is stored as one byte; Write casts with (byte), so only underlying values 0
            // to 255 survive a round trip, e.g. 300 would come back as 44.
            this._displayLocation = (KeyIngredientSummaryDisplayLocation)reader.ReadByte();
            this._heightPercentage = reader.ReadInt32();
            this._rows = reader.ReadInt32();
            this._showEmptyBin = reader.ReadBoolean();
            // Last scalar; the list count must follow it, since Write emits the count right after
            // the screen percentage.
            this._screenPercentage = reader.ReadInt32();

            int count;
            // The count written by Write sizes the list; a count of 0 gives an empty list and
            // skips the loop, and a negative count makes the List constructor throw
            // ArgumentOutOfRangeException.
            count = reader.ReadInt32();
            this.KeyIngredientSummaries = new System.Collections.Generic.List<KeyIngredientSummary>(count);
            for (int i = 0; i < count; i++)
            {
                KeyIngredientSummary item;
                // Items come back in the order Write emitted them, so cell order in the list is
                // preserved.
                item = reader.ReadObject<KeyIngredientSummary>();
                this.KeyIngredientSummaries.Add(item);
            }

            // The five colors follow the cells in a fixed order: border, count background, count,
            // text background, text; this must match the WriteObject calls at the end of Write.
            this.KeyIngredientSummaryBorderColor = reader.ReadObject<Color>();
            this.KeyIngredientSummaryCountBackgroundColor = reader.ReadObject<Color>();
            this.KeyIngredientSummaryCountColor = reader.ReadObject<Color>();
            this.KeyIngredientSummaryTextBackgroundColor = reader.ReadObject<Color>();
            this.KeyIngredientSummaryTextColor = reader.ReadObject<Color>();
        }

        /// <summary>
        /// Writes the given object.
        /// </summary>
        /// <param name="writer">Writer to use</param>
        protected override void Write(IWriter writer)
        {
            // Mirrors Read step for step; the base fields go first so the derived fields start
            // where Read expects them.
            base.Write(writer);

            writer.WriteInt32(this._columns);
            // Cast to byte to match the single ReadByte in Read.
            writer.WriteByte((byte)this._displayLocation);
            writer.WriteInt32(this._heightPercentage);
            writer.WriteInt32(this._rows);
            writer.WriteBoolean(this._showEmptyBin);
            writer.WriteInt32(this._screenPercentage);

            // The count is written before the items so Read can size the list and know how many
            // objects to read.
            writer.WriteInt32(this.KeyIngredientSummaries.Count);
            // The loop variable shares the property's name but holds one KeyIngredientSummary per
            // pass.
            foreach (var KeyIngredientSummaries in this.KeyIngredientSummaries)
            {
                writer.WriteObject(KeyIngredientSummaries);
            }

            // Same color order as Read: border, count background, count, text background, text.
            writer.WriteObject(this.KeyIngredientSummaryBorderColor);
            writer.WriteObject(this.KeyIngredientSummaryCountBackgroundColor);
            writer.WriteObject(this.KeyIngredientSummaryCountColor);
            writer.WriteObject(this.KeyIngredientSummaryTextBackgroundColor);
            writer.WriteObject(this.KeyIngredientSummaryTextColor);
        }
    }
}
