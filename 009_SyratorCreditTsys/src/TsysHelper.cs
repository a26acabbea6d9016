/*
 * Converts between decimal amounts and integer cents, and between ReportId and its wire string;
 * unknown report values throw NotSupportedException.
 */
using System;

namespace Syrator.Credit.Tsys
{
	internal static class TsysHelper
	{
		internal static decimal GetAmount(int amount)
		{
			return (decimal)amount / 100.0m;
		}

		internal static int GetAmount(decimal amount)
		{
			// The cast truncates toward zero, e.g. 12.345 becomes 1234 cents.
			return (int)(amount * 100m);
		}

		internal static string GetReportId(ReportId reportId)
		{
			if (reportId == ReportId.BatchTotal)
			{
				return "API_BATCH_TOTAL_RPT";
			}
			throw new NotSupportedException();
		}

		internal static ReportId GetReportId(string reportId)
		{
			if (reportId == "API_BATCH_TOTAL_RPT")
			{
				return ReportId.BatchTotal;
			}
			throw new NotSupportedException();
		}
	}
}
