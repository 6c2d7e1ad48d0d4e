using System;

namespace BounceEmailProcessor
{
    /// <summary>
    /// Represent a Bounce Type
    /// </summary>
    public class BounceType
    {
        /// <summary>
        /// Codes run from 1 to 7 with no gaps, and nothing in this class ties a code to a name. Any
        /// code stored elsewhere must stay on these values, or older data will resolve to a
        /// different type.
        /// </summary>
        public const int AutoReply = 5;
        public const int Blocked = 4;
        public const int Generic = 6;
        public const int Hard = 3;
        public const int Soft = 2;
        public const int Temporary = 1;
        public const int Unknow = 7;

        /// <summary>
        /// Store Bounce Type Code value
        /// </summary>
        private int _code;

        /// <summary>
        /// Store Bounce Type Name
        /// </summary>
        private string _name;

        /// <summary>
        /// Initialize a new instance of a BounceType
        /// </summary>
        /// <param name="code">Type code</param>
        /// <param name="name">Type name</param>
        public BounceType(int code, string name)
        {
            _code = code;
            _name = name;
        }

        /// <summary>
        /// Returns a string representation of a Bounce type
        /// </summary>
        override public string ToString()
        {
            // Returns the name rather than the code so that list and combo controls show readable
            // text. A null name yields null.
            return _name;
        }

        public int Code { get { return _code; } set { _code = value; } }
        public string Name { get { return _name; } set { _name = value; } }
    }
}
