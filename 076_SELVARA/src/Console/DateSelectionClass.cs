/*
 * Splits a from-to time span into consecutive sub-ranges and stores each range's start and end as
 * formatted strings, keyed by position. A constructor parses the two inputs, sets both ends to the
 * current time when from is later than to, and then runs one of two splitters: alternating
 * 16/8-hour ranges (14/10 on weekends) or fixed blocks of numDays days. The getters read the two
 * tables afterwards by index and can rearrange the date into yyyyMMdd or MMddyyyy. iRangeCounts
 * holds the last valid index, not the number of ranges.
 */
using System;
using System.Collections;


namespace SELVARA.Console
{
	/// <summary>
	/// DateSelectionClass 的摘要描述。
	/// </summary>
	public class DateSelectionClass
	{
		/// <summary>
		/// The From and To tables share the same keys, the index as a string, so entry i of each
		/// forms one range.
		/// </summary>
		private Hashtable	m_strArrayDateSelectionFromList = new Hashtable();
		private Hashtable	m_strArrayDateSelectionToList = new Hashtable();

		private DateTime m_dtDateSelectionFrom;
		private DateTime m_dtDateSelectionTo;

		/// <summary>
		/// Fixed at 2 and only exposed through iNumberOfIntervalsPerDay; the alternating split
		/// yields two ranges per 24 hours.
		/// </summary>
		private int m_iNumberOfIntervalsPerDay = 2;
		/// <summary>
		/// Counts up during splitting and is decremented once at the end, so afterwards it is the
		/// highest index: 3 ranges leave it at 2.
		/// </summary>
		private int m_iRangeCounts = 0;

		public int	iRangeCounts					{get{ return m_iRangeCounts;}}
		public int	iNumberOfIntervalsPerDay		{get{ return m_iNumberOfIntervalsPerDay;}}
		//--
		public string GetFromSelectionByIndex(int iSelectionIndex, bool isCharDate)
		{
			string strReturn = GetFromSelectionByIndex(iSelectionIndex);

			if(isCharDate==false) 
				return strReturn;

			// Keeps characters 0-3, 5-6 and 8-9 of the stored "yyyy/MM/dd ..." text, giving
			// yyyyMMdd and dropping the time.
			strReturn = strReturn.Substring(0,4) +strReturn.Substring(5,2)  + strReturn.Substring(8,2);
			return strReturn;
		}
		public string GetFromSelectionByIndex(int iSelectionIndex, bool isCharDate, bool diffForamt)
		{
			string strReturn = GetFromSelectionByIndex(iSelectionIndex);

			if(isCharDate==false) 
				return strReturn;

			// Takes the same pieces as the two-argument overload but reorders them to MMddyyyy.
			strReturn = strReturn.Substring(5,2) + strReturn.Substring(8,2)  + strReturn.Substring(0,4) ;
			return strReturn;
		}
		public string GetFromSelectionByIndex(int iSelectionIndex)
		{
			string strReturn = "";

			// Valid indexes run from 0 through m_iRangeCounts inclusive.
			if (iSelectionIndex <= m_iRangeCounts )
				strReturn =  m_strArrayDateSelectionFromList[iSelectionIndex.ToString()].ToString();

			return strReturn;
		}

		public string GetToSelectionByIndex(int iSelectionIndex, bool isCharDate)
		{
			string strReturn = GetToSelectionByIndex(iSelectionIndex);

			if(isCharDate==false) 
				return strReturn;

			strReturn = strReturn.Substring(0,4) +strReturn.Substring(5,2)  + strReturn.Substring(8,2);
			return strReturn;
		}
		public string GetToSelectionByIndex(int iSelectionIndex, bool isCharDate, bool diffForamt)
		{
			string strReturn = GetToSelectionByIndex(iSelectionIndex);

			if(isCharDate==false) 
				return strReturn;

			strReturn = strReturn.Substring(5,2) + strReturn.Substring(8,2)  + strReturn.Substring(0,4) ;
			return strReturn;
		}
		public string GetToSelectionByIndex(int iSelectionIndex)
		{
			string strReturn = "";

			if (iSelectionIndex <= m_iRangeCounts )
				strReturn =  m_strArrayDateSelectionToList[iSelectionIndex.ToString()].ToString();

			return strReturn;
		}

		// DateSelectionClass 建構子
		public DateSelectionClass(string strDateSelectionFrom, string strDateSelectionTo) 
		{
			//
			// 輸入並確定時間範圍
			//
			this.m_dtDateSelectionFrom = Convert.ToDateTime(strDateSelectionFrom.ToString());
			this.m_dtDateSelectionTo = Convert.ToDateTime(strDateSelectionTo.ToString());

			if(this.m_dtDateSelectionFrom <= this.m_dtDateSelectionTo)
			{	//OK
			}
			else
			{	//Time error
				// An inverted range is not rejected; both ends collapse to the current time, and
				// the split then still records exactly one range.
				this.m_dtDateSelectionFrom = DateTime.Now;
				this.m_dtDateSelectionTo = DateTime.Now;
			}
			//
			// 切出時間區間陣列
			//
			this.BreakSelectionIntervatDays();
		}
		

		// DateSelectionClass 建構子
		public DateSelectionClass(string strDateSelectionFrom, string strDateSelectionTo, int numDays) 
		{
			//
			// 輸入並確定時間範圍
			//
			this.m_dtDateSelectionFrom = Convert.ToDateTime(strDateSelectionFrom.ToString());
			this.m_dtDateSelectionTo = Convert.ToDateTime(strDateSelectionTo.ToString());

			if(this.m_dtDateSelectionFrom <= this.m_dtDateSelectionTo)
			{	//OK
			}
			else
			{	//Time error
				this.m_dtDateSelectionFrom = DateTime.Now;
				this.m_dtDateSelectionTo = DateTime.Now;
			}
			//
			// 切出時間區間陣列
			//
			this.BreakSelectionIntervatDays(numDays);
		}

		// 切出時間區間陣列
		private void BreakSelectionIntervatDays()
		{
			bool flagBreakTime = true;
			int iSelectionHourDiff = 0;
			bool bEvenOdd = true;

			DateTime dtSelectionTemp = m_dtDateSelectionFrom;

			while(flagBreakTime)
			{

				// bEvenOdd toggles each pass. The first pass of each pair picks 16 hours, or 14 if
				// that pass starts on a Saturday or Sunday, and the second pass takes the rest of
				// 24. Starting on a Monday at 08:00 gives 08:00-23:59:59, then 00:00-07:59:59 the
				// next day.
				if(bEvenOdd)
				{	
					bEvenOdd = false;
                    if (dtSelectionTemp.DayOfWeek == DayOfWeek.Saturday || dtSelectionTemp.DayOfWeek == DayOfWeek.Sunday)
						iSelectionHourDiff = 14;
					else
						iSelectionHourDiff = 16;
				}
				else
				{	bEvenOdd = true;
					iSelectionHourDiff = 24-iSelectionHourDiff;
				}

				// The ".000" and ".999" parts are literal text, marking the start and end of a
				// second.
				m_strArrayDateSelectionFromList.Add(m_iRangeCounts.ToString(), dtSelectionTemp.ToString("yyyy/MM/dd HH:mm:ss.000"));
				dtSelectionTemp = dtSelectionTemp.AddHours(iSelectionHourDiff);
				// The last range is clipped to the overall end; every other range ends one second
				// before the next range starts.
				if (dtSelectionTemp > m_dtDateSelectionTo)
					m_strArrayDateSelectionToList.Add(m_iRangeCounts.ToString(), m_dtDateSelectionTo.ToString("yyyy/MM/dd HH:mm:ss.999"));				
				else
					m_strArrayDateSelectionToList.Add(m_iRangeCounts.ToString(), dtSelectionTemp.AddSeconds(-1).ToString("yyyy/MM/dd HH:mm:ss.999"));
			
				m_iRangeCounts++;
				// The loop stops only once a boundary passes the end, so a boundary exactly equal
				// to the end adds one more range that starts and ends at the end time.
				if(m_dtDateSelectionTo < dtSelectionTemp)
					flagBreakTime = false;
			}
			// Turns the count into the last index.
			m_iRangeCounts--;
		}



		// 切出時間區間陣列
		private void BreakSelectionIntervatDays(int numDays)
		{
			bool flagBreakTime = true;

			DateTime dtSelectionTemp = m_dtDateSelectionFrom;

			while(flagBreakTime)
			{


				m_strArrayDateSelectionFromList.Add(m_iRangeCounts.ToString(), dtSelectionTemp.ToString("yyyy/MM/dd HH:mm:ss.000"));
				// Each range spans numDays calendar days, and the last one is clipped to the end
				// in the same way as the hourly split.
				dtSelectionTemp = dtSelectionTemp.AddDays(numDays);
				if (dtSelectionTemp > m_dtDateSelectionTo)
					m_strArrayDateSelectionToList.Add(m_iRangeCounts.ToString(), m_dtDateSelectionTo.ToString("yyyy/MM/dd HH:mm:ss.999"));				
				else
					m_strArrayDateSelectionToList.Add(m_iRangeCounts.ToString(), dtSelectionTemp.AddSeconds(-1).ToString("yyyy/MM/dd HH:mm:ss.999"));
			
				m_iRangeCounts++;
				if(m_dtDateSelectionTo < dtSelectionTemp)
					flagBreakTime = false;
			}
			m_iRangeCounts--;
		}

		

	}
}
