/*
 * Keeps the ordered list of regex classification rules, each mapping a pattern to a category code
 * and a bounce type, and persists it with BinarySerializer. Load reads the saved list and falls
 * back to a built-in set of 229 rules when reading fails or returns null. It then attaches the
 * file name so that later changes are saved. Add and Remove write the whole list back to FileName
 * after every change, and Save does nothing while FileName is null; Load relies on this by filling
 * the defaults before it sets FileName.
 */
using System;
using System.Collections.Generic;
using Common;
using BounceEmailProcessor;

namespace BounceEmailProcessor.Rules
{
    /// <summary>
    /// The attribute lets runtime serialization handle the list, which Save and Load hand whole to
    /// BinarySerializer.
    /// </summary>
    [Serializable]
    public class RuleInfoList : List<RuleInfo>
    {
        /// <summary>
        /// Target path for Save. While it is null every save is skipped, and Load assigns it only
        /// after the rules are in place.
        /// </summary>
        public string FileName;

        /// <summary>
        /// Writes the entire list on every call, not just the change, so the cost grows with the
        /// size of the list.
        /// </summary>
        public void Save()
        {
            if (FileName == null) return;
            BinarySerializer.Serialize(FileName, this);
        }

        /// <summary>
        /// Loads the saved list, or builds the default rules when loading fails or yields null,
        /// then writes the result back under fileName unless an existing file failed to load.
        /// </summary>
        public static RuleInfoList Load(string fileName)
        {
            // Starts as null so that a deserialize that throws and one that returns null both lead
            // to the default rules below.
            RuleInfoList ruleInfoList = null;
            bool existingFileFailed = false;

            try
            {
                // A file that holds some other type fails this cast with InvalidCastException and
                // ends up in the catch, like any read error.
                ruleInfoList = (RuleInfoList)BinarySerializer.Deserialize(fileName);
            }
            catch (Exception ex)
            {
                // The flag is set only when the path exists. For a missing file it stays false and
                // the defaults are written there; a file that is present but unreadable keeps its
                // contents during Load.
                existingFileFailed = System.IO.File.Exists(fileName);
                // The exception is not rethrown, so Load still returns a usable list after Alert.
                ExMgr.Alert(ex);
            }

            if (ruleInfoList == null)
            {
                // FileName is still null here, so each of the 229 Add calls below reaches Save and
                // returns at once, instead of rewriting the file 229 times.
                ruleInfoList = new RuleInfoList();
                // The entries run in blocks: Soft, then Temporary, Hard, AutoReply and Blocked
                // body rules, then rules tagged with BouncePart.Subject. The list keeps this order
                // when saved. Each entry passes a regex, an int code from BounceCategory and a
                // BounceType.
                ruleInfoList.Add(new RuleInfo(@"this[\s\n]message.*pending", BounceCategory.Defer, BounceType.Soft));
                // [\s\n] stands for one whitespace character, line breaks included. So 'sent' and
                // 'the' split across two lines still match, but two spaces in a row do not.
                ruleInfoList.Add(new RuleInfo(@"failed after \S+ sent[\s\n]the[\s\n]message", BounceCategory.RejectedContent, BounceType.Soft));
                // The \n*.* part lets the two phrases sit on separate lines, as with 'mailbox x'
                // on one line and 'is not responding' on the next.
                ruleInfoList.Add(new RuleInfo(@"mailbox.*\n*.*not responding", BounceCategory.NotResponding, BounceType.Soft));
                // Full is reached through several entries here and below (quota, space, full,
                // storage), so narrowing it means editing each of them.
                ruleInfoList.Add(new RuleInfo(@"(?:size|quota).*(?:exceeded|exceed)", BounceCategory.Full, BounceType.Soft));
                // [^\r\n]* keeps 'does not accept' and 'non-western' on one line; a line break
                // between them stops the match.
                ruleInfoList.Add(new RuleInfo(@"does[\s\n]not[\s\n]accept[^\r\n]*non-western", BounceCategory.LatinOnly, BounceType.Soft));
                ruleInfoList.Add(new RuleInfo(@"(?:over|out|exceed).*quota", BounceCategory.Full, BounceType.Soft));
                // Only needs 'space', 'not' and 'enough' in that order, e.g. 'disk space is not
                // enough'.
                ruleInfoList.Add(new RuleInfo(@"space.*not.*enough", BounceCategory.Full, BounceType.Soft));
                // This noun alternation recurs throughout the list. Here 'mailbox is full' and
                // 'user quota full' both match, since any text may sit between the noun and
                // 'full'.
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*full", BounceCategory.Full, BounceType.Soft));
                ruleInfoList.Add(new RuleInfo(@"insufficient[\s\n]system[\s\n]storage", BounceCategory.Full, BounceType.Soft));
                ruleInfoList.Add(new RuleInfo(@"file[\s\n]too[\s\n]large", BounceCategory.Oversize, BounceType.Soft));
                // Needs 'larger than' and later 'limit', e.g. 'larger than the size limit'.
                ruleInfoList.Add(new RuleInfo(@"larger[\s\n]than.*limit", BounceCategory.Oversize, BounceType.Soft));
                // Several different signals map to Defer: busy systems, mail loops, unavailable
                // resources and temporary mailbox errors.
                ruleInfoList.Add(new RuleInfo(@"system.*busy", BounceCategory.Defer, BounceType.Soft));
                ruleInfoList.Add(new RuleInfo(@"mail[\s\n]loop", BounceCategory.Defer, BounceType.Soft));
                ruleInfoList.Add(new RuleInfo(@"resources[\s\n]temporarily[\s\n]unavailable", BounceCategory.Defer, BounceType.Soft));
                ruleInfoList.Add(new RuleInfo(@"mailbox.*temporary[\s\n]error", BounceCategory.Defer, BounceType.Soft));
                // Uses literal spaces, so 'connected refused' matches only with a single space and
                // not across a line break.
                ruleInfoList.Add(new RuleInfo(@"deferred.*connected (?:refused|reset)", BounceCategory.Defer, BounceType.Soft));
                // Needs 'over' and later 'quota', e.g. 'user is over quota'.
                ruleInfoList.Add(new RuleInfo(@"over.*quota", BounceCategory.Full, BounceType.Soft));
                ruleInfoList.Add(new RuleInfo(@"will[\s\n]keep[\s\n]trying[\s\n]until[\s\n]message", BounceCategory.Defer, BounceType.Soft));
                // Needs 'message', 'not', 'delivered' and then 'hour' or 'day', in that order,
                // e.g. 'message has not been delivered for 4 hours'.
                ruleInfoList.Add(new RuleInfo(@"message.*not.*delivered.*(?:hour|day)", BounceCategory.Defer, BounceType.Soft));
                // The Challenging entries match requests for the sender to confirm themselves, and
                // they are typed Soft.
                ruleInfoList.Add(new RuleInfo(@"to[\s\n]verify[\s\n]your[\s\n]message", BounceCategory.Challenging, BounceType.Soft));
                ruleInfoList.Add(new RuleInfo(@"you[\s\n]are[\s\n]a[\s\n]person.*email.*program", BounceCategory.Challenging, BounceType.Soft));
                ruleInfoList.Add(new RuleInfo(@"control[\s\n]spam.*message.*approve", BounceCategory.Challenging, BounceType.Soft));
                ruleInfoList.Add(new RuleInfo(@"verify[\s\n]yourself[\s\n]by[\s\n]clicking", BounceCategory.Challenging, BounceType.Soft));
                // Temporary entries start here and map to InternalError, Delayed or NotResponding.
                ruleInfoList.Add(new RuleInfo(@"temporary[\s\n]local[\s\n]problem", BounceCategory.InternalError, BounceType.Temporary));
                ruleInfoList.Add(new RuleInfo(@"system[\s\n]config[\s\n]error", BounceCategory.InternalError, BounceType.Temporary));
                // The escaped slash is literal, so this matches 'i/o error'. The Hard entry below
                // needs the longer 'input/output error'.
                ruleInfoList.Add(new RuleInfo(@"i\/o[\s\n]error", BounceCategory.InternalError, BounceType.Temporary));
                ruleInfoList.Add(new RuleInfo(@"connection.*broken", BounceCategory.InternalError, BounceType.Temporary));
                // Also matches 'suspended' and 'suspension', since nothing follows the stem.
                ruleInfoList.Add(new RuleInfo(@"delivery.*suspend", BounceCategory.Delayed, BounceType.Temporary));
                // 'could not' and 'trying to deliver' must come in that order, with anything
                // between them.
                ruleInfoList.Add(new RuleInfo(@"could[\s\n]not.*trying[\s\n]to[\s\n]deliver", BounceCategory.Delayed, BounceType.Temporary));
                ruleInfoList.Add(new RuleInfo(@"delivery.*recipient.*delayed", BounceCategory.Delayed, BounceType.Temporary));
                ruleInfoList.Add(new RuleInfo(@"error.*connection[\s\n]timed[\s\n]out", BounceCategory.NotResponding, BounceType.Temporary));
                // Needs a line break after the 'connect' text, so 'connect' and 'operation timed
                // out' with no line break between them do not match.
                ruleInfoList.Add(new RuleInfo(@"connect.*\n.*operation[\s\n]timed[\s\n]out", BounceCategory.NotResponding, BounceType.Temporary));
                // Hard entries start here. Most map to MailboxUnknow, with other categories mixed
                // in as smaller blocks.
                ruleInfoList.Add(new RuleInfo(@"no[\s\n]mailbox", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"can't[\s\n]find[\s\n]mailbox", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"can't[\s\n]create[\s\n]output", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"=D5=CA=BA=C5=B2=BB=B4=E6=D4=DA", BounceCategory.MailboxUnknow, BounceType.Hard));
                // The same words appear again further down with a literal space and the category
                // DnsUnknow.
                ruleInfoList.Add(new RuleInfo(@"unrouteable[\s\n]address", BounceCategory.MailboxUnknow, BounceType.Hard));
                // Needs the exact words 'is not present', with one whitespace between each, e.g.
                // 'recipient is not present'.
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user)[\s\n]is[\s\n]not[\s\n]present", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"unknown[\s\n]local-part", BounceCategory.MailboxUnknow, BounceType.Hard));
                // 'user unknown' is listed again further down with the same category and type.
                ruleInfoList.Add(new RuleInfo(@"user[\s\n]unknown", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"invalid.*(?:alias|account|recipient|address|email|mailbox|user)", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"no[\s\n]such.*(?:alias|account|recipient|address|email|mailbox|user)", BounceCategory.MailboxUnknow, BounceType.Hard));
                // Needs a noun, then 'no', 'accept' and 'mail', in order. 'no' is also satisfied
                // by 'not', so 'mailbox does not accept mail' matches.
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*no.*accept.*mail", BounceCategory.MailboxUnknow, BounceType.Hard));
                // 'unknow' is a prefix of 'unknown', so every text that matches 'user unknown'
                // also matches this entry.
                ruleInfoList.Add(new RuleInfo(@"user[\s\n]unknow", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"does[\s\n]not[\s\n]like[\s\n]recipient", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"does[\s\n]not[\s\n]exist", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"recipient[\s\n]unknown", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"recipient[\s\n]failed[\s\n]permanently:", BounceCategory.MailboxUnknow, BounceType.Hard));
                // [\r\n] requires a line-break character between 'to deliver your message' and
                // 'permanent error'.
                ruleInfoList.Add(new RuleInfo(@"to[\s\n]deliver[\s\n]your[\s\n]message.*[\r\n].*permanent[\s\n]error", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"user[\s\n]doesn't[\s\n]have.*account", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"couldn't[\s\n]find[\s\n]any[\s\n]host[\s\n]named", BounceCategory.DnsUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"wasn't[\s\n]able[\s\n]to[\s\n]establish[\s\n]an[\s\n]smtp[\s\n]connection", BounceCategory.DnsUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"nonexistent[\s\n]domain", BounceCategory.DnsUnknow, BounceType.Hard));
                // An '@' must come before 'host', which ties the match to an address followed by a
                // host-not-found message.
                ruleInfoList.Add(new RuleInfo(@"@.*host.*not[\s\n]found", BounceCategory.DnsUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"user[\s\n]is[\s\n]inactive", BounceCategory.Inactive, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"inactive[\s\n]account", BounceCategory.Inactive, BounceType.Hard));
                // Matches a noun followed by 'has been expired', e.g. 'account has been expired',
                // and maps it to Inactive rather than MailboxUnknow.
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*has[\s\n]been[\s\n]expired", BounceCategory.Inactive, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"input\/output[\s\n]error", BounceCategory.InternalError, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"can[\s\n]not[\s\n]open[\s\n]new[\s\n]email[\s\n]file", BounceCategory.InternalError, BounceType.Hard));
                // The digits 550 must appear literally somewhere before 'ongoing mail issue'.
                ruleInfoList.Add(new RuleInfo(@"550.*ongoing[\s\n]mail[\s\n]issue", BounceCategory.InternalError, BounceType.Hard));
                // The noun, 'not' and 'list' only need to appear in order, so 'address not in
                // list' and 'user not listed' both match.
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*not.*list", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"user[\s\n]path[\s\n]no[\s\n]exist", BounceCategory.MailboxUnknow, BounceType.Hard));
                // Relay denial here maps to MailboxUnknow, while other relay wording further down
                // maps to RejectedCommand.
                ruleInfoList.Add(new RuleInfo(@"relay.*(?:denied|prohibited)", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"no[\s\n]longer.*mail", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"list[\s\n]has[\s\n]no[\s\n]subscribers", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"mail.*alias.*not.*expanded", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"domain.*not.*registered", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"box[\s\n]error", BounceCategory.MailboxUnknow, BounceType.Hard));
                // Broad: any 'address' followed later by 'failed' matches, such as 'address
                // verification failed'.
                ruleInfoList.Add(new RuleInfo(@"address.*failed", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"timeout[\s\n]exceed", BounceCategory.MailboxUnknow, BounceType.Hard));
                // 'timeout' or 'timed' must follow 'operation' and one whitespace character.
                ruleInfoList.Add(new RuleInfo(@"mail.*operation[\s\n](?:timeout|timed)", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"exceed.*max.*hop", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"pb[\s\n]error", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"command rejected", BounceCategory.DnsUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"no[\s\n]route[\s\n]to[\s\n]host", BounceCategory.DnsUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"does[\s\n]not[\s\n]accept[\s\n]incoming", BounceCategory.RejectedUser, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"no.*valid.*(?:alias|account|recipient|address|email|mailbox|user)", BounceCategory.MailboxUnknow, BounceType.Hard));
                // Same pattern, category and type as the earlier entry for 'invalid' followed by a
                // noun in this block.
                ruleInfoList.Add(new RuleInfo(@"invalid.*(?:alias|account|recipient|address|email|mailbox|user)", BounceCategory.MailboxUnknow, BounceType.Hard));
                // 'not valid' needs exactly one literal space between the two words.
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*(?:disabled|discontinued|not valid)", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"user doesn't have.*account", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"domain[\s\n]does[\s\n]not[\s\n]exist", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"error.*no[\s\n]mail[\s\n]server", BounceCategory.MailboxUnknow, BounceType.Hard));
                // Matches 'unknown' or 'illegal' anywhere before a noun, e.g. 'unknown user'; the
                // order is the reverse of the noun-first entries.
                ruleInfoList.Add(new RuleInfo(@"(?:unknown|illegal).*(?:alias|account|recipient|address|email|mailbox|user)", BounceCategory.MailboxUnknow, BounceType.Hard));
                // (?:un|not\s+) accepts 'unavailable', or 'not' followed by one or more whitespace
                // characters before 'available'.
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*(?:un|not\s+)available", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"no[\s\n](?:alias|account|recipient|address|email|mailbox|user)", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*(?:unknown|disabled)", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"no[\s\n]such[\s\n](?:alias|account|recipient|address|email|mailbox|user)", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*not found", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"deactivated (?:alias|account|recipient|address|email|mailbox|user)", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"wrong[\s\n](?:alias|account|recipient|address|email|mailbox|user)", BounceCategory.MailboxUnknow, BounceType.Hard));
                // 'bad' before a noun is matched here together with 'unknown', and again on its
                // own further down.
                ruleInfoList.Add(new RuleInfo(@"(?:unknown|bad).*(?:alias|account|recipient|address|email|mailbox|user)", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*not ok", BounceCategory.MailboxUnknow, BounceType.Hard));
                // Any 'access' followed by 'denied' matches, with no noun required.
                ruleInfoList.Add(new RuleInfo(@"access.*denied", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*lookup.*fail", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"(?:recipient|address|email|mailbox|user).*not.*member of domain", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*cannot be verified", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"unable[\s\n]to[\s\n]relay", BounceCategory.MailboxUnknow, BounceType.Hard));
                // (?:n't|not) accepts both 'doesn't exist' and 'does not exist' endings, with one
                // literal space before 'exist'.
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*(?:n't|not) exist", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"not[\s\n]have[\s\n]an[\s\n]account", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*is not allowed", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"user[\s\n]unknown", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"service[\s\n]unavailable", BounceCategory.MailboxUnknow, BounceType.Hard));
                // (.*) is a capturing group, unlike the non-capturing (?:...) groups used
                // elsewhere; it matches the same texts either way.
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user)(.*)invalid", BounceCategory.MailboxUnknow, BounceType.Hard));
                // 'deferred' must come first, then 'no such', then 'file' or 'directory'.
                ruleInfoList.Add(new RuleInfo(@"deferred.*no such.*(?:file|directory)", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"mail receiving disabled", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"bad.*(?:alias|account|recipient|address|email|mailbox|user)", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"not.*delivered.*incorrect.*(?:email|e-mail|recipient|address|mailbox|user)", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"recipnotfound", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"inactive.*(?:alias|account|recipient|address|email|mailbox|user)", BounceCategory.Inactive, BounceType.Hard));
                // Stems such as 'suspend', 'expire' and 'inactiv' also match longer forms like
                // 'suspended' or 'inactive'.
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*(?:suspend|expire|inactiv|restrict|locked|no longer exist|not activated)", BounceCategory.Inactive, BounceType.Hard));
                // RejectedUser and RejectedContent entries. 'sender.*not' matches any 'sender'
                // later followed by 'not', e.g. 'sender address not verified'.
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user) refused", BounceCategory.RejectedUser, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"sender.*not", BounceCategory.RejectedUser, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"message refused", BounceCategory.RejectedContent, BounceType.Hard));
                // RejectedCommand entries run from here through the entry that ends in 'aisp'.
                ruleInfoList.Add(new RuleInfo(@"no permit", BounceCategory.RejectedCommand, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"domain isn't in.*allowed rcpthost", BounceCategory.RejectedCommand, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"auth failed", BounceCategory.RejectedCommand, BounceType.Hard));
                // Relay wording that includes 'permit' or 'allow' maps to RejectedCommand here.
                ruleInfoList.Add(new RuleInfo(@"relay.*not.*(?:permit|allow)", BounceCategory.RejectedCommand, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"not local host", BounceCategory.RejectedCommand, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"unauthorized relay", BounceCategory.RejectedCommand, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"transaction.*fail", BounceCategory.RejectedCommand, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"connection[\s\n]refused", BounceCategory.RejectedCommand, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"invalid data", BounceCategory.RejectedCommand, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"local user only", BounceCategory.RejectedCommand, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"not.*permit.*to", BounceCategory.RejectedCommand, BounceType.Hard));
                // Any 'mime' or 'content' followed by 'error' or 'reject' counts, e.g. 'content
                // rejected'.
                ruleInfoList.Add(new RuleInfo(@"(?:mime|content).*(?:error|reject)", BounceCategory.RejectedCommand, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"mail data refused.*aisp", BounceCategory.RejectedCommand, BounceType.Hard));
                // DnsUnknow entries for unknown or unreachable hosts and for name-server lookups.
                ruleInfoList.Add(new RuleInfo(@"host[\s\n]unknown", BounceCategory.DnsUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"unknown[\s\n]host", BounceCategory.DnsUnknow, BounceType.Hard));
                // Needs 'specified domain', then 'not', then 'allow', in that order.
                ruleInfoList.Add(new RuleInfo(@"specified domain.*not.*allow", BounceCategory.DnsUnknow, BounceType.Hard));
                // A literal-space version of the earlier unrouteable-address text, mapped here to
                // DnsUnknow.
                ruleInfoList.Add(new RuleInfo(@"unrouteable address", BounceCategory.DnsUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"invalid host name", BounceCategory.DnsUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"deferred.*no route to host", BounceCategory.DnsUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"name server timeout", BounceCategory.DnsUnknow, BounceType.Hard));
                // tim(?:e|ed) accepts both 'time out' and 'timed out'.
                ruleInfoList.Add(new RuleInfo(@"deferred.*connected.*tim(?:e|ed).*out", BounceCategory.DnsUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"deferred.*host name lookup failure", BounceCategory.DnsUnknow, BounceType.Hard));
                // The only entry that uses DnsLoop.
                ruleInfoList.Add(new RuleInfo(@"mx list.*point.*back", BounceCategory.DnsLoop, BounceType.Hard));
                // A Soft entry with the category Unknow, placed among Hard ones.
                ruleInfoList.Add(new RuleInfo(@"delivery[\s\n]to[\s\n]the[\s\n]following[\s\n]recipients[\s\n]failed", BounceCategory.Unknow, BounceType.Soft));
                // These fixed phrases, in several languages and scripts, all map to MailboxUnknow
                // and Hard. Most have no wildcards, so each must appear as written.
                ruleInfoList.Add(new RuleInfo(@"group.*contact.*\n*.*doesn.*exist", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"că[\s\n]grupul[\s\n]pe[\s\n]care[\s\n]aţi[\s\n]încercat[\s\n]să[\s\n]îl", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"o[\s\n]grupo[\s\n]que[\s\n]você[\s\n]tentou[\s\n]contatar", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"grupo[\s\n]con[\s\n]el[\s\n]que[\s\n]has[\s\n]intentado[\s\n]ponerte", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"نكتب إليك لنخبرك أن المجم", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"menyampaikan bahwa grup yang anda coba", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"bahawa kumpulan yang anda cuba", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"biết[\s\n]rằng nhóm mà bạn[\s\n]đang cố tìm", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"che il gruppo che hai provato a contattare", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"dass die gruppe, mit der sie in kontakt", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"ya da bu grupta yayın yapma izninizin", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"或是您沒有在其中留言的權限", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"ن وسیله به شما اطلاع می دهیم گروهی", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"de que o grupo que tentou contactar", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"Übermittlung an folgende empfänger fehlgeschlagen", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"Échec de la remise aux destinataires suivants", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"bounce.*administrator", BounceCategory.MailboxUnknow, BounceType.Hard));
                // Needs text inside angle brackets, as around an address, followed later by
                // 'disabled'.
                ruleInfoList.Add(new RuleInfo(@"<.*>.*disabled", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"not our customer", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"(?:forward|send).*(?:mail|message).*(?:hour|day).*(:?give|given)[\s\n]up", BounceCategory.InternalError, BounceType.Hard));
                // Needs 'mail' or 'message', then 'not', 'collect' and 'days', in order.
                ruleInfoList.Add(new RuleInfo(@"(?:mail|message).*not.*collect.*days", BounceCategory.MailboxUnknow, BounceType.Hard));
                // Needs 'recipient', then 'aborted', one whitespace character and 'after'.
                ruleInfoList.Add(new RuleInfo(@"recipient.*aborted[\s\n]after", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"no.*one.*with.*email", BounceCategory.MailboxUnknow, BounceType.Hard));
                // AutoReply entries start here. Most use the category AutoReply, one uses Generic,
                // and two use code 22, which has no named constant in BounceCategory.
                ruleInfoList.Add(new RuleInfo(@"automatically[\s\n]generated[\s\n]response", BounceCategory.AutoReply, BounceType.AutoReply));
                // The ^ anchor ties 'autoreply message from' to a start position, so the same
                // words in the middle of a line do not match.
                ruleInfoList.Add(new RuleInfo(@"^autoreply[\s\n]message[\s\n]from", BounceCategory.AutoReply, BounceType.AutoReply));
                ruleInfoList.Add(new RuleInfo(@"is[\s\n]an[\s\n]auto.*(?:email|response|message|reply)", BounceCategory.AutoReply, BounceType.AutoReply));
                // Needs 'do not respond' or 'do not reply', then 'to this' and later 'mail', e.g.
                // 'do not reply to this email'.
                ruleInfoList.Add(new RuleInfo(@"do[\s\n]not[\s\n](?:respond|reply)[\s\n]to[\s\n]this.*mail", BounceCategory.AutoReply, BounceType.AutoReply));
                ruleInfoList.Add(new RuleInfo(@"am[\s\n]out[\s\n]of[\s\n]network[\s\n]for[\s\n]a[\s\n]while", BounceCategory.AutoReply, BounceType.AutoReply));
                // The only body entry with the category Generic.
                ruleInfoList.Add(new RuleInfo(@"message.*been[\s\n]automatically[\s\n]generated", BounceCategory.Generic, BounceType.AutoReply));
                ruleInfoList.Add(new RuleInfo(@"wurde[\s\n]automatisch[\s\n]als[\s\n]antwort", BounceCategory.AutoReply, BounceType.AutoReply));
                // The same 'out of.*office' text is also a subject entry further down, with the
                // same category and type.
                ruleInfoList.Add(new RuleInfo(@"out of.*office", BounceCategory.AutoReply, BounceType.AutoReply));
                ruleInfoList.Add(new RuleInfo(@"email.*sending[\s\n]to[\s\n]has[\s\n]changed", 22, BounceType.AutoReply));
                ruleInfoList.Add(new RuleInfo(@"sent[\s\n]to.*old[\s\n]email", 22, BounceType.AutoReply));
                // The Blocked entries, from here to the spam-blocker entry, all use AntiSpam.
                ruleInfoList.Add(new RuleInfo(@"bulk.*ube", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"message.*spam", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"(?:message|address).*not[\s\n]accepted", BounceCategory.AntiSpam, BounceType.Blocked));
                // Adds 'message' to the noun set, so 'message was rejected' matches here as well
                // as 'user rejected'.
                ruleInfoList.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user|message).*reject", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"sender[\s\n]is[\s\n]rejected", BounceCategory.AntiSpam, BounceType.Blocked));
                // Any text this matches also matches the message-reject entry above, and both
                // carry the same category and type.
                ruleInfoList.Add(new RuleInfo(@"message.*rejected.*spam", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"client[\s\n]host[\s\n]rejected", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"mail[\s\n]from(.*)mismatches[\s\n]client[\s\n]ip", BounceCategory.AntiSpam, BounceType.Blocked));
                // Accepts both spellings, greylist and graylist, in their 'ed' and 'ing' forms.
                ruleInfoList.Add(new RuleInfo(@"(?:greylisted|greylisting|graylisted|graylisting)", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"denyip", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"client[\s\n]host.*blocked", BounceCategory.AntiSpam, BounceType.Blocked));
                // Broad: 'mail' followed anywhere by 'reject', such as 'email rejected'.
                ruleInfoList.Add(new RuleInfo(@"mail.*reject", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"message from.*rejected", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"spam.*detect", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"reject.*spam", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"spamtrap", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"verify[\s\n]mailfrom[\s\n]failed", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"mail.*from.*mismatch", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"spam[\s\n]scale", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"client[\s\n]host[\s\n]bypass", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"junk[\s\n]mail", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"message[\s\n]filtered", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"subject.*consider.*spam", BounceCategory.AntiSpam, BounceType.Blocked));
                // Needs 'user', 'doesn', 'want' and 'receive' in order, e.g. 'user doesn't want to
                // receive'.
                ruleInfoList.Add(new RuleInfo(@"user.*doesn.*want.*receive", BounceCategory.AntiSpam, BounceType.Blocked));
                // [\r\n] needs a line break between 'has been detected' and 'moved to the bad
                // message'.
                ruleInfoList.Add(new RuleInfo(@"has[\s\n]been[\s\n]detected.*[\r\n].*moved[\s\n]to[\s\n]the[\s\n]bad[\s\n]message", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"blocked[\s\n]by.*(?:spam|firewall)", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"message.*delivered.*security[\s\n]policies", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"smtp.*return.*message.*reject", BounceCategory.AntiSpam, BounceType.Blocked));
                ruleInfoList.Add(new RuleInfo(@"spam[\s\n]blocker.*mail", BounceCategory.AntiSpam, BounceType.Blocked));
                // General wording for failed delivery, all Hard and MailboxUnknow.
                ruleInfoList.Add(new RuleInfo(@"not.*reached", BounceCategory.MailboxUnknow, BounceType.Hard));
                // [^\n\r]+ needs at least one non-break character on the same line. 'delivery to x
                // failed' matches, but 'deliveryfailed' and a line break between the words do not.
                ruleInfoList.Add(new RuleInfo(@"delivery[^\n\r]+failed", BounceCategory.MailboxUnknow, BounceType.Hard));
                // Needs 'failed' before 'deliver', e.g. 'failed to deliver'.
                ruleInfoList.Add(new RuleInfo(@"failed.*deliver", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"was[\s\n]not[\s\n]delivered", BounceCategory.MailboxUnknow, BounceType.Hard));
                ruleInfoList.Add(new RuleInfo(@"message.*could[\s\n]not[\s\n]be[\s\n]delivered", BounceCategory.MailboxUnknow, BounceType.Hard));
                // The last body entry; 'process' and 'message' may have anything between them.
                ruleInfoList.Add(new RuleInfo(@"unable[\s\n]to[\s\n]process.*message", BounceCategory.MailboxUnknow, BounceType.Hard));
                // The last 24 entries pass BouncePart.Subject as a fourth argument, and every
                // earlier entry uses the three-argument constructor. 'subscribe' is also part of
                // 'unsubscribe', so a subject containing 'unsubscribe' matches both this pattern
                // and the next.
                ruleInfoList.Add(new RuleInfo(@"subscribe", BounceCategory.Subscribe, BounceType.Generic, BouncePart.Subject));
                ruleInfoList.Add(new RuleInfo(@"unsubscribe", BounceCategory.Unsubscribe, BounceType.Generic, BouncePart.Subject));
                // \x5B and \x5D are the bracket characters, so this matches '[auto-reply]' or
                // '[auto reply]', with a hyphen or one whitespace character.
                ruleInfoList.Add(new RuleInfo(@"\x5Bauto[-\s]reply\x5D", BounceCategory.AutoReply, BounceType.AutoReply, BouncePart.Subject));
                // Matches 'autoreply' as one word; the bracketed forms are covered by the entry
                // above.
                ruleInfoList.Add(new RuleInfo(@"autoreply", BounceCategory.AutoReply, BounceType.AutoReply, BouncePart.Subject));
                ruleInfoList.Add(new RuleInfo(@"link exchange re:", BounceCategory.AutoReply, BounceType.AutoReply, BouncePart.Subject));
                ruleInfoList.Add(new RuleInfo(@"thanks re:", BounceCategory.AutoReply, BounceType.AutoReply, BouncePart.Subject));
                ruleInfoList.Add(new RuleInfo(@"out of.*office", BounceCategory.AutoReply, BounceType.AutoReply, BouncePart.Subject));
                ruleInfoList.Add(new RuleInfo(@"absence re:", BounceCategory.AutoReply, BounceType.AutoReply, BouncePart.Subject));
                // Matches a literal 'auto:' anywhere in the subject.
                ruleInfoList.Add(new RuleInfo(@"auto:", BounceCategory.AutoReply, BounceType.AutoReply, BouncePart.Subject));
                ruleInfoList.Add(new RuleInfo(@"email acknowledgement", BounceCategory.AutoReply, BounceType.AutoReply, BouncePart.Subject));
                // 'auto' followed by 'respon' covers 'auto-response', 'autoresponder' and similar.
                ruleInfoList.Add(new RuleInfo(@"auto.*respon", BounceCategory.AutoReply, BounceType.AutoReply, BouncePart.Subject));
                ruleInfoList.Add(new RuleInfo(@"thank you for your enquiry", BounceCategory.AutoReply, BounceType.AutoReply, BouncePart.Subject));
                ruleInfoList.Add(new RuleInfo(@"auto acknowledgement.*:", BounceCategory.AutoReply, BounceType.AutoReply, BouncePart.Subject));
                // Maps to Challenging with the type AutoReply, unlike the Challenging body
                // entries, which are Soft.
                ruleInfoList.Add(new RuleInfo(@"please confirm your request to join", BounceCategory.Challenging, BounceType.AutoReply, BouncePart.Subject));
                ruleInfoList.Add(new RuleInfo(@"([^ \f\n\r\t\v=&;><:\(\)]+@[^ \f\n\r\t\v=&;><:\(\)]+\.[^ \f\n\r\t\v=&;><:\(\)]+\w).*not listed", BounceCategory.MailboxUnknow, BounceType.Hard, BouncePart.Subject));
                // 'timed out', 'timeout' or 'failed' must come before 'mail'.
                ruleInfoList.Add(new RuleInfo(@"(?:timed out|timeout|failed).*mail", BounceCategory.MailboxUnknow, BounceType.Hard, BouncePart.Subject));
                // Needs 'delivery' and then 'fail' or 'error', e.g. 'delivery failure'.
                ruleInfoList.Add(new RuleInfo(@"delivery.*(?:fail|error)", BounceCategory.MailboxUnknow, BounceType.Hard, BouncePart.Subject));
                // The two Delayed subject entries are typed Soft, unlike the Delayed body entries,
                // which are Temporary.
                ruleInfoList.Add(new RuleInfo(@"(?:could|can) not send message", BounceCategory.Delayed, BounceType.Soft, BouncePart.Subject));
                ruleInfoList.Add(new RuleInfo(@"(?:delivery|message).*delayed", BounceCategory.Delayed, BounceType.Soft, BouncePart.Subject));
                // Code 22 again, for subject wording about an email change.
                ruleInfoList.Add(new RuleInfo(@"email address change", 22, BounceType.AutoReply, BouncePart.Subject));
                ruleInfoList.Add(new RuleInfo(@"change.*email", 22, BounceType.AutoReply, BouncePart.Subject));
                // Challenging again, typed AutoReply.
                ruleInfoList.Add(new RuleInfo(@"challenge response", BounceCategory.Challenging, BounceType.AutoReply, BouncePart.Subject));
                // Matches any subject with 'spam' between '[' and ']', e.g. '[spam] offer'.
                ruleInfoList.Add(new RuleInfo(@"\x5b.*spam.*\x5d", BounceCategory.AntiSpam, BounceType.Blocked, BouncePart.Subject));
                // 'returned mail:' needs the colon. This is the last entry and maps to AntiSpam
                // and Blocked.
                ruleInfoList.Add(new RuleInfo(@"returned mail:", BounceCategory.AntiSpam, BounceType.Blocked, BouncePart.Subject));
            }

            // Setting the name only after the build is what lets the defaults be saved in one
            // write. Even when the save just below is skipped, a later Add or Remove writes to
            // this path.
            ruleInfoList.FileName = fileName;
            // An existing file that failed to load is left on disk rather than overwritten here.
            if (!existingFileFailed) ruleInfoList.Save();

            return ruleInfoList;
        }

        /// <summary>
        /// Hides List&lt;RuleInfo&gt;.Add rather than overriding it, so a call through a
        /// List&lt;RuleInfo&gt; reference adds without saving. Each call here rewrites the whole
        /// file.
        /// </summary>
        public void Add(RuleInfo ruleInfo)
        {
            base.Add(ruleInfo);
            Save();
            return;
        }

        /// <summary>
        /// Removes the first element that Equals the argument, then saves even when nothing was
        /// found, since the bool returned by base.Remove is ignored.
        /// </summary>
        public void Remove(RuleInfo ruleInfo)
        {
            base.Remove(ruleInfo);
            Save();
            return;
        }
    }
}
