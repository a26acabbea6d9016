/*
 * Builds two lookup tables on first use, one keyed by ISO numeric currency code and one by
 * alphabetic code, from four parallel arrays, then applies exponent overrides read from the
 * DCC_Currency_Exponent setting. Entry idx of each array describes the same currency, so the
 * arrays must stay aligned in length and order. Both GetCurrency overloads call Init first, which
 * fills the tables once under a lock, and then return the matching Currency or null. The two
 * tables hold separate Currency objects for each currency, so changing one object's exponent does
 * not change the other's.
 */
using System.Collections.Generic;
using SELVARA.Collection;

namespace SELVARA.Console
{
	public class CurrencyCodes
	{
		/// <summary>
		/// Stays true until Init has filled both dictionaries. It is only read and cleared while
		/// holding the lock on lookupNumber.
		/// </summary>
		private static  bool initStructure = true;
    
		// Series of currency " abstracts " used by the class // See http://www.iso.ch/iso/en/prods-services/popstds/currencycodeslist.html
    
		private static int[] currCodeNumber =
		{
			971,	12,  32,	51,	533,	36,	944,	44,	48,	764,	590,	52,	974,	84,	60,	937,	
			68,	986,	96,	975,	108,	952,	950,	953,	124,	132,	136,	936,	152,	170,	174,	976,	
			977,	558,	188,	191,	192,	203,	270,	208,	807,	262,	678,	214,	704,	951,	818,	222,	
			230,	978,	238,	242,	348,	292,	332,	600,	324,	624,	328,	344,	980,	352,	356,	364,	
			368,	388,	400,	404,	598,	418,	233,	414,	454,	973,	104,	981,	428,	422,	8,	340,	
			694,	430,	434,	748,	440,	426,	969,	458,	934,	480,	943,	484,	979,	498,	504,	984,	
			566,	232,	516,	524,	532,	376,	946,	901,	554,	64,	408,	578,	604,	478,	776,	586,	
			446,	931,	858,	608,	826,	72,	634,	320,	710,	512,	116,	462,	360,	643,	646,	654,	
			682,	941,	690,	702,	90,	417,	706,	972,	144,	938,	968,	752,	756,	760,	50,	882,	
			834,	398,	780,	496,	788,	949,	784,	840,	997,	998,	800,	970,	990,	940,	860,	548,	
			947,	948,	410,	886,	392,	156,	894,	932,	985,	56
		};
    
		/// <summary>
		/// Must match currCodeNumber index for index. For example, index 0 pairs 971 with "AFN".
		/// Codes are stored in upper case, which GetCurrency(string) relies on.
		/// </summary>
		private static string[] currCodeAlpha =
		{
			"AFN","DZD","ARS","AMD","AWG","AUD","AZN","BSD","BHD","THB",	
			"PAB","BBD","BYR","BZD","BMD","VEF","BOB","BRL","BND","BGN",  
			"BIF","XOF","XAF","XPF","CAD","CVE","KYD","GHS","CLP","COP",	
			"KMF","CDF","BAM","NIO","CRC","HRK","CUP","CZK","GMD","DKK",	
			"MKD","DJF","STD","DOP","VND","XCD","EGP","SVC","ETB","EUR",	
			"FKP","FJD","HUF","GIP","HTG","PYG","GNF","GWP","GYD","HKD",	
			"UAH","ISK","INR","IRR","IQD","JMD","JOD","KES","PGK","LAK",	
			"EEK","KWD","MWK","AOA","MMK","GEL","LVL","LBP","ALL","HNL",	
			"SLL","LRD","LYD","SZL","LTL","LSL","MGA","MYR","TMT","MUR",	
			"MZN","MXN","MXV","MDL","MAD","BOV","NGN","ERN","NAD","NPR",	
			"ANG","ILS","RON","TWD","NZD","BTN","KPW","NOK","PEN","MRO",	
			"TOP","PKR","MOP","CUC","UYU","PHP","GBP","BWP","QAR","GTQ",	
			"ZAR","OMR","KHR","MVR","IDR","RUB","RWF","SHP","SAR","RSD",	
			"SCR","SGD","SBD","KGS","SOS","TJS","LKR","SDG","SRD","SEK",	
			"CHF","SYP","BDT","WST","TZS","KZT","TTD","MNT","TND","TRY",	
			"AED","USD","USN","USS","UGX","COU","CLF","UYI","UZS","VUV",	
			"CHE","CHW","KRW","YER","JPY","CNY","ZMK","ZWL","PLN","BEL"
		};
    
		/// <summary>
		/// Descriptive names in the same index order as the two code arrays. They become
		/// Currency.name.
		/// </summary>
		private static string[] currCodeLabel =
		{
			"Afghani","Algerian Dinar","Argentine Peso","Armenian Dram","Aruban Guilder","Australian Dollar","Azerbaijanian Manat","Bahamian Dollar",	"Bahraini Dinar","Baht",
			"Balboa","Barbados Dollar","Belarussian Ruble","Belize Dollar","Bermudian Dollar","Bolivar Fuerte","Boliviano","Brazilian Real","Brunei Dollar","Bulgarian Lev",
			"Burundi Franc","CFA Franc BCEAO","CFA Franc BEAC","CFP Franc","Canadian Dollar","Cape Verde Escudo","Cayman Islands Dollar","Cedi","Chilean Peso","Colombian Peso",
			"Comoro Franc","Congolese Franc","Convertible Marks","Cordoba Oro","Costa Rican Colon","Croatian Kuna","Cuban Peso","Czech Koruna","Dalasi","Danish Krone",
			"Denar","Djibouti Franc","Dobra","Dominican Peso","Dong","East Caribbean Dollar","Egyptian Pound","El Salvador Colon","Ethiopian Birr","Euro",
			"Falkland Islands Pound","Fiji Dollar","Forint","Gibraltar Pound","Gourde","Guarani","Guinea Franc","Guinea-Bissau Peso","Guyana Dollar","Hong Kong Dollar",
			"Hryvnia","Iceland Krona","Indian Rupee","Iranian Rial","Iraqi Dinar","Jamaican Dollar","Jordanian Dinar","Kenyan Shilling","Kina","Kip",
			"Kroon","Kuwaiti Dinar","Kwacha","Kwanza","Kyat","Lari","Latvian Lats","Lebanese Pound","Lek","Lempira",
			"Leone","Liberian Dollar","Libyan Dinar","Lilangeni","Lithuanian Litas","Loti","Malagasy Ariary","Malaysian Ringgit","Manat","Mauritius Rupee",
			"Metical","Mexican Peso","Mexican Unidad de Inversion (UDI)","Moldovan Leu","Moroccan Dirham","Mvdol","Naira","Nakfa","Namibia Dollar","Nepalese Rupee",
			"Netherlands Antillian Guilder","New Israeli Sheqel","New Leu","New Taiwan Dollar","New Zealand Dollar","Ngultrum","North Korean Won","Norwegian Krone","Nuevo Sol","Ouguiya",
			"Pa'anga","Pakistan Rupee","Pataca","Peso Convertible","Peso Uruguayo","Philippine Peso","Pound Sterling","Pula","Qatari Rial","Quetzal",
			"Rand","Rial Omani","Riel","Rufiyaa","Indonesian Rupiah","Russian Ruble","Rwanda Franc","Saint Helena Pound","Saudi Riyal","Serbian Dinar",
			"Seychelles Rupee","Singapore Dollar","Solomon Islands Dollar","Som","Somali Shilling","Somoni","Sri Lanka Rupee","Sudanese Pound","Surinam Dollar","Swedish Krona",
			"Swiss Franc","Syrian Pound","Taka","Tala","Tanzanian Shilling","Tenge","Trinidad and Tobago Dollar","Tugrik","Tunisian Dinar","Turkish Lira",
			"UAE Dirham","US Dollar","US Dollar (Next day)","US Dollar (Same day)","Uganda Shilling","Unidad de Valor Real","Unidades de fomento","Uruguay Peso en Unidades Indexadas","Uzbekistan Sum","Vatu",
			"WIR Euro","WIR Franc","Won","Yemeni Rial","Yen","Yuan Renminbi","Zambian Kwacha","Zimbabwe Dollar","Zloty","Belgium Franc"
		};
    
		/// <summary>
		/// Decimal places for each currency, in the same index order. FormatAmount uses this value
		/// to pick its output pattern. For example, index 8 gives numeric 48 ("BHD") an exponent of
		/// 3, so it is formatted as "#######0.000".
		/// </summary>
		private static int[] currExponent =
		{
			2,	2,	2,	2,	2,	2,	2,	2,	3,	2,
			2,	2,	0,	2,	2,	2,	2,	2,	2,	2,
			0,	0,	0,	0,	2,	0,	2,	2,	0,	2,
			0,	2,	2,	2,	2,	2,	2,	2,	2,	2,
			2,	0,	0,	2,	0,	2,	2,	2,	2,	2,
			2,	2,	2,	2,	2,	0,	0,	0,	2,	2,
			2,	0,	2,	0,	3,	2,	3,	2,	2,	0,
			2,	3,	2,	2,	0,	2,	2,	0,	2,	2,
			0,	2,	3,	2,	2,	2,	1,	2,	2,	2,
			2,	2,	2,	2,	2,	2,	2,	2,	2,	2,
			2,	2,	2,	2,	2,	2,	0,	2,	2,	1,
			2,	2,	2,	2,	2,	2,	2,	2,	2,	2,
			2,	3,	2,	2,	2,	2,	0,	2,	2,	2,
			2,	2,	2,	2,	2,	2,	2,	2,	2,	2,
			2,	2,	2,	2,	2,	2,	2,	2,	3,	2,
			2,	2,	2,	2,	2,	2,	0,	0,	2,	0,
			2,	2,	0,	2,	0,	2,	2,	2,	2,	2
		};
    
		/// <summary>
		/// Both maps are filled only by Init. Callers get the stored instances, not copies.
		/// </summary>
		private static Dictionary<int, Currency> lookupNumber = new Dictionary<int, Currency>();
		private static Dictionary<string, Currency> lookupAlpha = new Dictionary<string, Currency>();

		private static void Init()
		{
			// Checking the flag inside the lock means concurrent first calls fill the tables only
			// once. Later callers find the flag cleared and skip the work.
			lock (lookupNumber)
			{
				if (initStructure)
				{
					// Fill in the two search structures

					for (int idx = 0; idx < currCodeNumber.Length; idx++)
					{
						// Dictionary.Add throws ArgumentException on a repeated code, and that
						// exception propagates out of Init.
						lookupNumber.Add(currCodeNumber[idx], new Currency(currCodeNumber[idx], currCodeAlpha[idx], currCodeLabel[idx], currExponent[idx]));
						lookupAlpha.Add(currCodeAlpha[idx],  new Currency(currCodeNumber[idx], currCodeAlpha[idx], currCodeLabel[idx], currExponent[idx]));
					}
					// The flag is cleared before the overrides are parsed. A malformed setting is
					// therefore logged once and not re-applied on later calls.
					initStructure = false;

					string cd = RTSIniManagement.FindSelvaraParms("DCC_Currency_Exponent");

					// The expected format is comma-separated "numeric.alpha.exponent" entries. For
					// example, "978.EUR.3" sets the exponent of both EUR objects to 3.
					if (!string.IsNullOrEmpty(cd))
					{
						try
						{
							// Override format
							string[] s1 = cd.Split(',');
							// Entries are applied in order. A missing part, a non-numeric value or
							// an unknown code throws and ends the loop at that entry, leaving
							// earlier entries applied.
							foreach (string s2 in s1)
							{
								string[] s3 = s2.Split('.');
								lookupNumber[int.Parse(s3[0])].exponent = int.Parse(s3[2]);
								// The alpha part is used as given, without trimming or
								// upper-casing. It must therefore match the stored code exactly.
								lookupAlpha[s3[1]].exponent = int.Parse(s3[2]);
							}

							BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, string.Format("DCC Currency Exponents Corrected for [ajbini flag]: {0}", cd));
						}
						catch (System.Exception xcp)
						{
							BaseRout.LogException(xcp, "Exception Encountered while performing DCC Currency Override (please check DCC_Currency_Exponent format).");
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null when the numeric code is not in the table.
		/// </summary>
		public static Currency GetCurrency(int numericCode)
		{
			Init();
    
			if (lookupNumber.ContainsKey(numericCode))
				return lookupNumber[numericCode];
    
			return null;
		}
        
		public static Currency GetCurrency(string alphaCode)
		{
			Init();
    
			// Trimming and upper-casing let input such as " eur" find EUR. A null alphaCode throws
			// before the lookup.
			if (lookupAlpha.ContainsKey(alphaCode.Trim().ToUpper()))
				return lookupAlpha[alphaCode.Trim().ToUpper()];
        
			return null;
		}
	}
	
}
