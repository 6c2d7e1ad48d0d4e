/*
 * Holds a bounce category as a code and a display name, both changeable after construction, and
 * defines a set of named integer codes. The rule list passes these integers straight to RuleInfo.
 */
namespace BounceEmailProcessor
{
    public class BounceCategory
    {
        #region Constants

        /// <summary>
        /// The codes are listed alphabetically, not by value. Together they cover 1 through 21,
        /// each value once, so a new code needs a value outside that range. RuleInfoList also uses
        /// 22, which has no name here.
        /// </summary>
        public const int AntiSpam = 12;
        public const int AutoReply = 13;
        public const int Challenging = 20;
        public const int Defer = 1;
        public const int Delayed = 2;
        public const int DnsLoop = 5;
        public const int DnsUnknow = 4;
        public const int Full = 7;
        public const int Generic = 14;
        public const int Inactive = 3;
        public const int InternalError = 11;
        public const int LatinOnly = 15;
        public const int MailboxUnknow = 16;
        public const int NotResponding = 21;
        public const int Oversize = 6;
        public const int RejectedCommand = 10;
        public const int RejectedContent = 9;
        public const int RejectedUser = 8;
        public const int Subscribe = 19;
        public const int Unknow = 17;
        public const int Unsubscribe = 18;

        #endregion

        private int _code;

        public BounceCategory(int code, string name)
        {
            _code = code;
            _name = name;
        }

        private string _name;

        /// <summary>
        /// Returns the name alone, or null if the instance was built with a null name.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }

        public int Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
    }
}
