/*
 * Wraps the hex-based enum table for comma-separated messages: the field count given at
 * construction is used both to decode a comma-joined string into slots and to rebuild one from
 * them.
 */
using System.Text;

using SELVARA.Console;

namespace  SELVARA.Collection{
	/// <summary>
	/// Summary description for HashtableEnumBaseCSV.
	/// </summary>
	public class HashtableEnumBaseCSV<T> : HashtableEnumBaseHex<T>
		{
		private int  iMaxFields = 10 ;
		public HashtableEnumBaseCSV( int MaxFields ) : base( MaxFields, false )
			{
			iMaxFields = MaxFields;
			}
		public HashtableEnumBaseCSV( string msg, int MaxFields ) : base( MaxFields, false )
			{
			iMaxFields = MaxFields;
			this.FipayDecode( msg );
			}

		public override string ToString()
			{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < hsh.Length; i++)
				{
				if (hsh[i] != null)
					{
					// The slot index is boxed and unboxed as T, so each filled slot is printed
					// under the T value with that number.
					T idx = (T)((object)i);
					sb.AppendLine(BaseRout.DefaultValue(idx) + " = '" + hsh[i].ToString() + "'");
					}
				}
			return sb.ToString();
			}

		public override void FipayDecode(string Fipay100String, string Seperator)
			{
			this.FipayDecode(Fipay100String, Seperator, iMaxFields);
			}

		public override void FipayDecode(string msg)
			{
			this.FipayDecode(msg, ",");
			}

		public virtual string FipayCreate()
			{
			return base.FipayCreate( iMaxFields, ",", false );
			}
		}
	}
