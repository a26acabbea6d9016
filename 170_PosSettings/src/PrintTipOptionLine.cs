using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
	public class PrintTipOptionLine : KeyedSettingsObject
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the PrintTipOptionLine class.
		/// </summary>
		public PrintTipOptionLine()
		{
            // Starts with an empty list so Write can take Count without a null check; setting the
            // property to null makes Write throw.
            RevenueCenters = new List<PrintTipOptionLineRevenueCenter>();
		}

		#endregion 
		#region Properties

		/// <summary>
		/// Name of the option.
		/// </summary>
		private string _name;
        [DataMember]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty(ref _name, value, "Name");
            }
        }

		/// <summary>
		/// Percentage of the check to use for tip.
		/// </summary>
		private decimal _percent;
        [DataMember]
        public decimal Percent
        {
            get
            {
                return _percent;
            }
            set
            {
                SetProperty(ref _percent, value, "Percent");
            }
        }

        /// <summary>
        /// Gets or sets the revenue centers to include or exclude.
        /// </summary>
        [DataMember]
        public List<PrintTipOptionLineRevenueCenter> RevenueCenters
        {
            get;
            set;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Reads the PrintTipOptionLine from the provided reader.
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

			_name = reader.ReadString();
			// Percent is a decimal, so a value such as 18.5 round-trips exactly.
			_percent = reader.ReadDecimal();

            //RevenueCenters
            int count = reader.ReadInt32();
            // The list is always replaced, never appended to, so earlier contents are dropped; a
            // count of zero gives an empty list. Write emits the count first, then each element.
            RevenueCenters = new List<PrintTipOptionLineRevenueCenter>(count);
            for (int i = 0; i < count; i++)
            {
                PrintTipOptionLineRevenueCenter revenueCenter = reader.ReadObject<PrintTipOptionLineRevenueCenter>();
                RevenueCenters.Add(revenueCenter);
            }
        }

        /// <summary>
        /// Writes the PrintTipOptionLine to the provided writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

			writer.WriteString(_name);
			// Name uses the plain string form, not the null-aware one.
			writer.WriteDecimal(_percent);

            //RevenueCenters
            writer.WriteInt32(RevenueCenters.Count);
            foreach (PrintTipOptionLineRevenueCenter revenueCenter in RevenueCenters)
            {
                writer.WriteObject(revenueCenter);
            }
        }
    }
	#endregion
}
