namespace Pos.Settings
{
    using Syrator.Foundation;
    
    /// <summary>
    /// A key ingredient's grid position, by column and row, within a summary panel.
    /// </summary>
    public class KeyIngredientSummary : KeyedSettingsObject
    {
        
        /// <summary>
        /// Column
        /// </summary>
        [SerializeNull()]
        private int _column;
        
        /// <summary>
        /// Key Ingredient Id
        /// </summary>
        private int _keyIngredientId;
        
        /// <summary>
        /// Row
        /// </summary>
        private int _row;

        /// <summary>
        /// Column
        /// </summary>
        public int Column {
            get
            {
                return _column;
            }
            set
            {
                this.SetProperty(ref _column, value, "Column");
            }
        }
        
        /// <summary>
        /// Key Ingredient Id
        /// </summary>

        public int KeyIngredientId {
            get
            {
                return _keyIngredientId;
            }
            set
            {
                this.SetProperty(ref _keyIngredientId, value, "KeyIngredientId");
            }
        }
        
        /// <summary>
        /// Row
        /// </summary>

        public int Row {
            get
            {
                return _row;
            }
            set
            {
                this.SetProperty(ref _row, value, "Row");
            }
        }

        
        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader">Reader to use</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Column, id, then row. This order differs from the declaration order of the
            // properties below and must match Write, not the property layout.
            this._column = reader.ReadInt32();
            this._keyIngredientId = reader.ReadInt32();
            this._row = reader.ReadInt32();
        }

        /// <summary>
        /// Writes the given object.
        /// </summary>
        /// <param name="writer">Writer to use</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(this._column);
            writer.WriteInt32(this._keyIngredientId);
            writer.WriteInt32(this._row);
        }
    }
}
