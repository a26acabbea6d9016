/*
 * Holds fixed limits and names shared across the Pos settings code. The static constructor sets
 * MaxAllowedEntriesNumber at runtime, and because it has a public setter, callers may reassign it.
 * Every other member is a compile-time constant.
 */
using System.Diagnostics.CodeAnalysis;

namespace Pos
{
	[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "This allows us to set runtime and not compile time")]
	[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "This allows us to set runtime and not compile time")]
	public static class Define
	{
		static Define()
		{
			MaxAllowedEntriesNumber = 5510;
		}

		
		public const int EODTillNumber = 0;


		public const decimal MaximumCurrencyAmount = 999999.99m;
		public const decimal MaxOrderItemPrice = 999999.99m;

        public static int MaxAllowedEntriesNumber { get; set; }

        /// <summary>
        /// Largest value the SQL money type can hold, far above the 999999.99 caps declared here.
        /// </summary>
        public const decimal SqlMoneyMaxValue = 922337203685477.5807m;

		public const decimal MaximumPaymentAmount = 999999.99m;

		public const string ServiceTerminalName = "Server";
		public const string ServiceUserName = "System";
		public const int System = -1;


		public const int DefaultSettingsElementId = -1;

		public const decimal ZeroMonetaryAmount = 0;
	}
}
