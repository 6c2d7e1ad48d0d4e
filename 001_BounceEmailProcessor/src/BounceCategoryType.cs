namespace BounceEmailProcessor
{
    /// <summary>
    /// The built-in bounce categories; each value is the code of the same category in
    /// <see cref="BounceCategory"/>, which the rules store.
    /// </summary>
    public enum BounceCategoryType
    {
        /// <summary>
        /// Each member must equal the code of its BounceCategory, since a stored code is cast
        /// straight to this enum.
        /// </summary>
        Defer = BounceCategory.Defer,
        Delayed = BounceCategory.Delayed,
        Inactive = BounceCategory.Inactive,
        DNSUnknown = BounceCategory.DnsUnknow,
        DNSLoop = BounceCategory.DnsLoop,
        Oversize = BounceCategory.Oversize,
        Full = BounceCategory.Full,
        UserRejected = BounceCategory.RejectedUser,
        Rejected = BounceCategory.RejectedContent,
        Relaying = BounceCategory.RejectedCommand,
        InternalError = BounceCategory.InternalError,
        AntiSpam = BounceCategory.AntiSpam,
        AutoReply = BounceCategory.AutoReply,
        Generic = BounceCategory.Generic,
        LatinOnly = BounceCategory.LatinOnly,
        NewAddressUnknown = BounceCategory.MailboxUnknow,
        Unknown = BounceCategory.Unknow,
        Unsubscribe = BounceCategory.Unsubscribe,
        Subscribe = BounceCategory.Subscribe,
        Challenging = BounceCategory.Challenging,
        NotResponding = BounceCategory.NotResponding,
        /// <summary>
        /// A literal, not a BounceCategory code; if it matched one of the codes above, both names
        /// would share one value.
        /// </summary>
        EmailAddressChanged = 22
    }
}
