/*
 * Answers whether an integer falls in a list of comma-separated ranges, single numbers, wildcard
 * patterns and '!'-prefixed exclusions. AddRange parses each item into a NumRange and appends the
 * valid ones in order; IsInRange then asks every range in turn, and the last one that covers the
 * number decides. RangeSpan reports the distance between the lowest and highest bounds.
 */
using System;
using System.Collections.Generic;

namespace SELVARA.Console
{
    /// <summary>
    /// Builds string list & checks for inclusion of integers inside of the list
    /// e.g. s = "1-500, !10-20, !30-40" + 599 =>FALSE
    /// </summary>
    public class RangeSearch
    {
        /// <summary>
        /// One parsed item: either a numeric span _nFrom.._nTo or a wildcard pattern, possibly
        /// marked as an exclusion.
        /// </summary>
        private class NumRange
        {
            private int _nFrom = -1;
            private int _nTo = -1;
            private string _sPattern = string.Empty;
            private bool _isExclude = false;
            private char[] TRIMCHAR = new char[] { '\r', '\n', ',', '-' };

            public bool ParseRange(string sRange, ref string sError)
            {
                sError = string.Empty;

                // Spaces are removed and CR, LF, commas and dashes trimmed from both ends, so
                // '10-' reads as '10' and '-5' as '5'; an empty item becomes the pattern '*'.
                sRange = sRange.Replace(" ", "").Trim(TRIMCHAR);
                if (sRange == string.Empty)
                    sRange = "*";

                // Resets every field so a reused instance keeps nothing from an earlier parse.
                _sPattern = string.Empty;
                _nFrom = _nTo = -1;
                _isExclude = false;

                if (sRange.StartsWith("!"))
                {
                    _isExclude = true;
                    sRange = sRange.Substring(1);
                }

                // Example: '!10-20' sets the exclusion, splits into '10' and '20' and covers 10
                // through 20; a single '7' covers 7 to 7, and parts after the second are ignored.
                string[] arr = sRange.Split(new char[] { '-' });
                if (arr.Length < 1 || arr[0] == string.Empty)
                    return false;

                if (arr.Length == 1)
                {
                    if (arr[0].Contains("*") || arr[0].Contains("?"))
                        _sPattern = arr[0];
                    else
                        _nFrom = _nTo = BaseRout.atoi(arr[0], -1);
                }
                else
                {
                    _nFrom = BaseRout.atoi(arr[0], -1);
                    _nTo = BaseRout.atoi(arr[1], -1);
                }

                // Numeric items fail when either bound comes back negative; pattern items keep
                // both bounds at -1.
                if (_sPattern == string.Empty && (_nFrom < 0 || _nTo < 0))
                {
                    sError = "Invalid range syntax - " + sRange;
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Returns 1 when an include range covers the number, -1 when an exclusion covers it
            /// and 0 when the range has no say.
            /// </summary>
            public int CheckInclusion(int nNumber)
            {
                bool isInRange = false;

                if (_sPattern != string.Empty)
                    isInRange = BaseRout.IsWildcardMatch(_sPattern, nNumber.ToString(), true);
                else if (nNumber >= _nFrom && nNumber <= _nTo)
                    isInRange = true;

                if (isInRange && _isExclude)
                    return -1;
                else if (isInRange)
                    return 1;

                return 0;
            }

            public int GetMax()
            {
                return _nTo;
            }

            public int GetMin()
            {
                return _nFrom;
            }
        }

        private List<NumRange> _lstRange = new List<NumRange>();
        private string _sParsingError = string.Empty;
        private string _sLastAddedList = string.Empty;

        public RangeSearch() { }

        public RangeSearch(string sList)
        {
            AddRange(sList);
        }

        public string ParsingError
        {
            get { return _sParsingError; }
        }

        /// <summary>
        /// Add multiple comma delimited patterns to the list
        /// e.g. "1-500, !10-20, !30-40" 
        /// </summary>
        /// <param name="sList"></param>
        public void AddRange(string sList)
        {
            sList = sList.Replace(" ", "");
            // Re-adding the same list (spaces ignored) is skipped; a different list is appended to
            // the ranges already held.
            if (sList == _sLastAddedList)
                return;

            _sLastAddedList = sList;
            _sParsingError = string.Empty;

            string sError = string.Empty;
            // Invalid items are left out and named in ParsingError, while the valid ones are still
            // added.
            string[] arr = sList.Split(new char[] { ',' });
            foreach (string sRange in arr)
            {
                NumRange aRange = new NumRange();
                if (aRange.ParseRange(sRange, ref sError))
                    _lstRange.Add(aRange);
                else
                {
                    if (_sParsingError == string.Empty)
                        _sParsingError = "Invalid search range pattern(s): " + sRange;
                    else
                        _sParsingError += "," + sRange;
                }
            }
        }

        public void Clear()
        {
            _sParsingError = string.Empty;
            // Resetting the last list lets the same list be added again after clearing.
            _sLastAddedList = string.Empty;
            _lstRange.Clear();
        }

        public bool IsInRange(int nNum)
        {
            bool ret = false;

            // Order matters: with '1-500,!10-20', 15 ends false, 100 true, and 599 matches nothing
            // and stays false; with '!10-20,1-500', 15 is true.
            foreach (NumRange aRange in _lstRange)
            {
                int nInc = aRange.CheckInclusion(nNum);
                if (nInc == 1)
                    ret = true;
                else if (nInc == -1)
                    ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Provide difference between max number & min number
        /// </summary>
        /// <returns></returns>
        public int RangeSpan()
        {
            // Example: '1-500,!10-20' gives 500 - 1 = 499. An empty list returns -9999, and a
            // pattern item pulls the minimum down to -1.
            int nMax = 0;
            int nMin = 9999;

            foreach (NumRange aRange in _lstRange)
            {
                int nNumMax = aRange.GetMax();
                int nNumMin = aRange.GetMin();
                if (nNumMax > nMax)
                    nMax = nNumMax;
                if (nNumMin < nMin)
                    nMin = nNumMin;
            }

            return nMax - nMin;
        }
    }
}
