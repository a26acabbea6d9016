/*
 * Keeps a message as a fixed-size array of slots indexed by bit number, so each slot holds at most
 * one field value. Values go in through the indexers or the CREDIT_STRING_FIELD overloads and come
 * out as strings through BaseRout.DefaultValue. The Serialization property turns the filled slots
 * into a flat length-prefixed string and can rebuild the array from one. The slot count is fixed
 * when the object is built and changes only when a serialized string is assigned.
 */
using System;
using System.Text;
namespace SELVARA.Console
{
    public class IsoBankMessage
    {
        #region Members
        /// <summary>
        /// Returns the live internal array, so writes through it skip the DefaultValue step used by
        /// the indexers.
        /// </summary>
        public Object []  hsh { get { return allBits; } }
        object[] allBits = null;
        string BankType = "";
        #endregion

        #region Constructor
        public IsoBankMessage(string mBankType, int maxBits)
        {
            BankType = mBankType;
            allBits = new object[maxBits];
        }

        #endregion

        #region Properties

        /// <summary>
        /// True only when the slot is non-null. A bit outside the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public bool Contains(IsoBitMap_Enum bitNum) { return allBits[(Int32)bitNum]!=null;}
        public string this[IsoBitMap_Enum bitNum] 
        { 
            get { return CREDIT_STRING_FIELD(bitNum);}
            // Any exception from the store, including an out-of-range bit, is caught and
            // discarded, so a bad write leaves the message unchanged and reports nothing.
            set 
            {
                try{ 
                    allBits[(Int32) bitNum]=BaseRout.DefaultValue((object)value);}
                    catch(Exception e) {string s=e.ToString();} 
            }
        }
        public string this[Int32 bitNum] 
        { 
            // Reads are not guarded like the setter is: an out-of-range bit throws from the array
            // access.
            get { return CREDIT_STRING_FIELD(bitNum);}
            set{ 
                try{ 
                    allBits[bitNum]=BaseRout.DefaultValue((object)value);}
                    catch(Exception e) {string s=e.ToString();} 
            }
        }
        public void RemoveBit(IsoBitMap_Enum bitNum) { allBits[(Int32)bitNum]=null;}
        public void RemoveBit(Int32 bitNum)  { allBits[bitNum]=null;}
        public Int32 GetInt(IsoBitMap_Enum bitNum, Int32 defValue) { return BaseRout.atoi(CREDIT_STRING_FIELD(bitNum), defValue);}
        public Double GetDouble(IsoBitMap_Enum bitNum, Double defValue) { return BaseRout.atou(CREDIT_STRING_FIELD(bitNum), defValue);}
        public string CREDIT_STRING_FIELD(Int32 bitNum)  { return BaseRout.DefaultValue(allBits[bitNum]);}
        public string CREDIT_STRING_FIELD(IsoBitMap_Enum bitNum) { return BaseRout.DefaultValue(allBits[(Int32)bitNum]); }
        public void CREDIT_STRING_FIELD(IsoBitMap_Enum bitNum, Object newValue) { allBits[(Int32)bitNum] = BaseRout.DefaultValue(newValue); }
        /// <summary>
        /// Unlike the Object overload and the indexers, both string overloads store the value
        /// unchanged. A string argument binds to the string overload because it is the more
        /// specific match.
        /// </summary>
        public void CREDIT_STRING_FIELD(IsoBitMap_Enum bitNum, string newValue) { allBits[(Int32)bitNum] = newValue; }
        public void CREDIT_STRING_FIELD(Int32 bitNum,  string newValue) { allBits[bitNum] = newValue; }

        /// <summary>
        /// Swaps in a new array of the same length, so every slot becomes null while capacity stays
        /// the same.
        /// </summary>
        public void Clear()
        {
            int Count = allBits.Length;
            allBits = new object[Count];
        }
        /// <summary>
        /// Count and Length both give the slot capacity, not the number of filled slots.
        /// </summary>
        public int Count
        {
            get
            {
                return allBits.Length;
            }
        }
        public int Length
        {
            get
            {
                return allBits.Length;
            }
        }
        /// <summary>
        /// Lists filled slots as index-value pairs, each followed by a comma. For example, slots
        /// 2="1234" and 3="ABC" give "2-1234,3-ABC,".
        /// </summary>
        public string getDebugString()
        {
            StringBuilder s=new StringBuilder();
            for(Int32 i=0;i<allBits.Length;i++)
            {
                if(allBits[i]!=null)
                {
                    s.Append(i.ToString()+"-");
                    s.Append(BaseRout.DefaultValue(allBits[i]));
                    s.Append(",");
                }
            }
            return s.ToString();
        }

        public  string Serialization
        {
            get
            {
                StringBuilder s=new StringBuilder();
                // The format is a four-digit slot count, then for each non-empty slot a four-digit
                // index, a four-digit length and the text. For example, 128 slots with slot
                // 3="ABC" give "0128" + "00030003ABC".
                s.Append(allBits.Length.ToString("D4"));
                for(int i=0;i<allBits.Length;i++)
                {
                    Object oo=allBits[i];
                    if(oo==null || oo.ToString().Length==0) continue;

                    string currentString=""+oo.ToString();
                    s.Append(i.ToString("D4")+currentString.Length.ToString("D4")+currentString);
                }
                return s.ToString();
            }
            set
            {
                int messageLength=value.Length;
                // The first four characters give the slot count. If it does not parse to a
                // positive number, the existing array is left as it is.
                int TotalNumBits=BaseRout.atoi(value.Substring(0,4), -1);
                int stringLength=0;

                if(TotalNumBits>0)
                {
                    allBits=new object[TotalNumBits];
                    // Each record is 8 header characters plus its text, so the step is 8 +
                    // stringLength. Parsing stops at the first truncated record, bad index or bad
                    // length, and keeps the slots already read.
                    for(int index=4;index<messageLength;index+=(8+stringLength))
                    {
                        if(index+8>messageLength) break;

                        Int32 ioffset=BaseRout.atoi(value.Substring(index,4), -1);
                        if(ioffset<0 || ioffset>=allBits.Length) break;

                        stringLength=BaseRout.atoi(value.Substring(index+4,4), -1);
                        if(stringLength<0 || index+8+stringLength>messageLength) break;

                        allBits[ioffset]=value.Substring(index+8,stringLength);
                    }
                }   
            }
        }
        #endregion
    }
}
