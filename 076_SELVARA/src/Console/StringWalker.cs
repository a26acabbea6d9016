using System;

namespace SELVARA.Console
{
    /// <summary>
    /// Steps through a string one character at a time. It starts before the first character.
    /// </summary>
    public class StringWalker
    {
        private readonly string _s;
        private int _index;
        private bool _isEscaped;
        private char _currentChar;

        public int Index
        {
            get { return _index; }
        }

        public bool IsEscaped
        {
            get { return _isEscaped; }
        }

        public char CurrentChar
        {
            get { return _currentChar; }
        }

        public StringWalker(string s)
        {
            _s = s;
            _index = -1;
        }

        public bool MoveNext()
        {
            // An empty string returns false on the first call.
            if (_index == _s.Length - 1)
                return false;

            // This tests the previous character, so the flag turns on after stepping past a
            // backslash. It turns off again after the escaped character.
            if (!_isEscaped)
                _isEscaped = CurrentChar == '\\';
            else
                _isEscaped = false;

            _index++;

            _currentChar = _s[Index];

            return true;
        }
    }

}
