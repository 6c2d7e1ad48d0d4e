using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace BounceEmailProcessor.Rules
{
    /// <summary>
    /// Only Pattern round-trips as plain text: RegexPattern is rebuilt from it after
    /// deserialization, and is null after the parameterless constructor.
    /// </summary>
    [Serializable]
    public class RuleInfo
    {
        /// <summary>
        /// Represent the regex pattern.
        /// </summary>
        [NonSerialized]
        public Regex RegexPattern;

        /// <summary>
        /// Represent the pattern. Used for serialization
        /// </summary>
        public string Pattern;

        /// <summary>
        /// Represent the category code
        /// </summary>
        public int CategoryCode;

        /// <summary>
        /// Represent the type code
        /// </summary>
        public int TypeCode;

        /// <summary>
        /// Represent the Bounce Part where the pattern should be located.
        /// </summary>
        public BouncePart BouncePart;

        /// <summary>
        /// Rule enabled?
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// Initialize a new instance of RuleInfo
        /// </summary>
        public RuleInfo() { }

        /// <summary>
        /// Initialize a new instance of RuleInfo
        /// </summary>
        /// <param name="pattern">Regex Pattern</param>
        /// <param name="categoryCode">Category Code</param>
        /// <param name="typeCode">Type Code</param>
        public RuleInfo(string pattern, int categoryCode, int typeCode)
        {
            this.Pattern = pattern;
            // The pattern is compiled here, so an invalid pattern throws ArgumentException from
            // the constructor. RegexOptions.Compiled makes construction slower in exchange for
            // faster repeated matching.
            this.RegexPattern = new Regex(pattern, RegexOptions.Compiled);
            this.CategoryCode = categoryCode;
            this.TypeCode = typeCode;
            // With no part given, the rule matches against the message body.
            this.BouncePart = BouncePart.Body;
            // Rules start enabled; Enabled is only a field, so turning a rule off means setting it
            // afterwards.
            this.Enabled = true;
        }

        /// <summary>
        /// Initialize a new instance of RuleInfo
        /// </summary>
        /// <param name="pattern">Regex Pattern</param>
        /// <param name="categoryCode">Category Code</param>
        /// <param name="typeCode">Type Code</param>
        /// <param name="signaturePart">Signature Part</param>
        public RuleInfo(string pattern, int categoryCode, int typeCode, BouncePart signaturePart)
        {
            this.Pattern = pattern;
            this.RegexPattern = new Regex(pattern, RegexOptions.Compiled);
            this.CategoryCode = categoryCode;
            this.TypeCode = typeCode;
            this.BouncePart = signaturePart;
            this.Enabled = true;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            this.RegexPattern = new Regex(Pattern, RegexOptions.Compiled);
        }
    }
}
