/*
 * Maps tenders to display names from the Names resources; the id overload looks the tender up in
 * the location's tender list and passes its type to the enum overload.
 */
using Pos.Resources;
using Pos.Settings;
using System;

namespace Pos
{
	public static class NameHelper
	{
		public static string GetTenderTypeName (int tenderId, LocationSettings settings)
		{
			var tender = settings.Tenders.GetById (tenderId);

			if (tender != null)
				return GetTenderTypeName (tender.Type);

			// When the lookup returns null, the result is the Unknown name rather than an
			// exception.
			return Names.Unknown;
		}

		public static string GetTenderTypeName (TenderType type)
		{
			switch (type)
			{
				case TenderType.Cash:
					return Names.TenderTypeCash;

				case TenderType.Check:
					return Names.TenderTypeCheck;

				case TenderType.CreditCard:
					return Names.TenderTypeCreditCard;

				case TenderType.Debit:
					return Names.TenderTypeDebit;

				case TenderType.External:
					return Names.TenderTypeExternal;

				case TenderType.GiftCard:
					return Names.TenderTypeGiftCard;

				case TenderType.GiftCertificate:
					return Names.TenderTypeGiftCertificate;

				case TenderType.HouseAccount:
					return Names.TenderTypeHouseAccount;
				
				case TenderType.Ebt:
					return Names.TenderTypeEbt;
			}

			// Any TenderType value without a case above, including a number cast to the enum,
			// throws NotSupportedException, unlike the id overload's fallback to Unknown.
			throw new NotSupportedException ();
		}
	}
}
