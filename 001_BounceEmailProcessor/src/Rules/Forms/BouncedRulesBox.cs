/*
 * Shows the bounce manager's rule list in a checkable four-column grid and turns button clicks and
 * check-box toggles into changes on that list. Bind must run first: it stores the manager and
 * fills the grid, and the handlers then read that manager. Grid rows are kept in the same order as
 * BounceRules, so a row index doubles as a rule index for editing, deleting and enabling. Adding
 * and editing go through a modal BouncedRuleDlg, edits and check toggles call Save, and the
 * set-default action swaps in a freshly built rule list and rebinds the grid.
 */
using System;
using System.Windows.Forms;

using Common;

namespace BounceEmailProcessor.Rules.Forms
{
  public partial class BouncedRulesBox : UserControl
  {
    #region _data struct

    /// <summary>
    /// Set only by Bind; the add, edit, delete, set-default and check handlers all read it, so Bind
    /// has to be called before the user can click anything.
    /// </summary>
    private BouncedManager _bounceManager;
    /// <summary>
    /// Scratch reference to the most recent add or edit dialog; each handler creates a new one
    /// before using it, so nothing carries over between clicks.
    /// </summary>
    private BouncedRuleDlg _dlg;
    /// <summary>
    /// Scratch reference to the rule being added, edited or deleted, reassigned at the start of
    /// each handler that uses it.
    /// </summary>
    private RuleInfo _ri;
    /// <summary>
    /// Holds the replacement list while buttonSetDefault_Click fills it, before it is handed to the
    /// manager.
    /// </summary>
    private RuleInfoList _tmp;

    #endregion

    /// <summary>
    /// InitializeComponent builds the grid, buttons and tooltips and hooks the Click and
    /// ItemChecked handlers below to them.
    /// </summary>
    public BouncedRulesBox()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Can be called again to rebind, as buttonSetDefault_Click does after replacing the rule list;
    /// each call rebuilds the grid from scratch.
    /// </summary>
    public void Bind(BouncedManager bounceManager)
    {
      _bounceManager = bounceManager;
      BindDataList();
    }

    /// <summary>
    /// Fills the grid in BounceRules order, one row per rule, which is what makes row index n and
    /// BounceRules[n] the same rule for the edit, delete and check handlers.
    /// </summary>
    private void BindDataList()
    {
      // Clearing first keeps a second Bind from appending duplicate rows after the old ones.
      listViewRules.Items.Clear();

      foreach (RuleInfo r in _bounceManager.BounceRules)
      {
        listViewRules.Items.Add(GetItem(r));
      }
    }

    /// <summary>
    /// Builds one grid row whose four sub-items are pattern, category name, type name and part, the
    /// same column order buttonEdit_Click writes back into.
    /// </summary>
    private ListViewItem GetItem(RuleInfo ri)
    {
      ListViewItem item;

      // The category and type columns show names looked up by code, so a rule whose CategoryCode
      // or TypeCode has no entry in BounceCategories or BounceTypes fails here rather than showing
      // a bare number.
      item = new ListViewItem(new string[] {
        ri.Pattern,
        _bounceManager.BounceCategories[ri.CategoryCode].Name,
        _bounceManager.BounceTypes[ri.TypeCode].Name,
        ri.BouncePart.ToString()});

      // The check box mirrors the rule's Enabled flag; listViewRules_ItemChecked writes user
      // toggles back the other way.
      item.Checked = ri.Enabled;
      // Keeps a reference to the rule on the row itself, so the rule can be reached from the row
      // without going through an index.
      item.Tag = ri;
      return item;
    }

    /// <summary>
    /// Appends the new rule both to BounceRules and to the end of the grid, so the two stay in the
    /// same order.
    /// </summary>
    private void buttonAdd_Click(object sender, EventArgs e)
    {
      // The second argument is false here and true in buttonEdit_Click, telling the dialog which
      // of the two modes it is in.
      _dlg = new BouncedRuleDlg(_bounceManager, false);

      DialogResult dr = _dlg.ShowDialog();

      if (dr == DialogResult.OK)
      {
        // The dialog's four values are passed in order: pattern, category code, type code, then
        // part; the default rules below use the same order.
        _ri = new RuleInfo(_dlg.Pattern, _dlg.CategoryCode, _dlg.TypeCode, _dlg.Part);

        _bounceManager.BounceRules.Add(_ri);

        // Items.Add returns the new row, so the new rule is selected as soon as it is added.
        listViewRules.Items.Add(GetItem(_ri)).Selected = true;
      }
    }

    /// <summary>
    /// Copies the selected rule into a dialog, and on OK writes the edited values back into the
    /// same RuleInfo object, refreshes that row's four columns and saves the list.
    /// </summary>
    private void buttonEdit_Click(object sender, EventArgs e)
    {
      // Without a selection there is no row index to map to a rule, so the user is told and
      // nothing changes.
      if (listViewRules.SelectedItems.Count == 0)
      {
        Dialogs.Information("No rule selected");
        return;
      }

      // The row index is used directly as the index into BounceRules, relying on BindDataList and
      // buttonAdd_Click having kept both in the same order.
      int n = listViewRules.SelectedItems[0].Index;
      _ri = (RuleInfo)_bounceManager.BounceRules[n];

      _dlg = new BouncedRuleDlg(_bounceManager, true);

      // Pre-filling the dialog with the rule's current values lets Cancel or an OK with no edits
      // leave the rule as it was.
      _dlg.CategoryCode = _ri.CategoryCode;
      _dlg.TypeCode = _ri.TypeCode;
      _dlg.Pattern = _ri.Pattern;
      _dlg.Part = _ri.BouncePart;

      DialogResult dr = _dlg.ShowDialog();

      if (dr == DialogResult.OK)
      {
        _ri.CategoryCode = _dlg.CategoryCode;
        _ri.Pattern = _dlg.Pattern;
        // The compiled regex is rebuilt from the new pattern so matching uses the edited text; an
        // invalid pattern makes the Regex constructor throw ArgumentException, so the part and
        // type assignments, the row refresh and Save below are not reached.
        _ri.RegexPattern = new System.Text.RegularExpressions.Regex(_ri.Pattern, System.Text.RegularExpressions.RegexOptions.Compiled);
        _ri.BouncePart = _dlg.Part;
        _ri.TypeCode = _dlg.TypeCode;

        // Updates the existing row in place, using the column order of GetItem, instead of
        // rebuilding the whole grid, so selection and scroll position stay as they are.
        listViewRules.SelectedItems[0].SubItems[0].Text = _ri.Pattern;
        listViewRules.SelectedItems[0].SubItems[1].Text = _bounceManager.BounceCategories[_ri.CategoryCode].Name;
        listViewRules.SelectedItems[0].SubItems[2].Text = _bounceManager.BounceTypes[_ri.TypeCode].Name;
        listViewRules.SelectedItems[0].SubItems[3].Text = _ri.BouncePart.ToString();

        // Persists the whole rule list once all fields and the row are updated.
        _bounceManager.BounceRules.Save();
      }
    }

    /// <summary>
    /// Removes the selected rule from BounceRules and its row from the grid at the same index, then
    /// moves the selection up one row.
    /// </summary>
    private void buttonDelete_Click(object sender, EventArgs e)
    {

      if (listViewRules.SelectedItems.Count == 0)
      {
        Dialogs.Information("No rule selected");
        return;
      }

      // SelectedIndices[0] and SelectedItems[0].Index name the same row because MultiSelect is off
      // and at most one row can be selected.
      int n = listViewRules.SelectedIndices[0];
      _ri = (RuleInfo)listViewRules.SelectedItems[0].Tag;

      // Removing from both collections at the same index keeps row n matched to BounceRules[n] for
      // later clicks.
      _bounceManager.BounceRules.RemoveAt(n);
      listViewRules.Items.RemoveAt(n);

      // Selects the row just above the deleted one; for example, deleting row 3 selects row 2,
      // while deleting row 0 leaves nothing selected because there is no row above it.
      if (n > 0)
      {
        listViewRules.Items[n - 1].Selected = true;
      }
    }

    /// <summary>
    /// After the user confirms, replaces the whole rule list with a built-in set of body and
    /// subject patterns and redraws the grid; declining leaves the rules untouched.
    /// </summary>
    private void buttonSetDefault_Click(object sender, EventArgs e)
    {
      if (Dialogs.ThreadSafeConfirm(this, std.AreYouSure) == DialogResult.OK)
      {
        // A fresh list is filled instead of clearing the current one, so the old rules stay in
        // place until the finished list is swapped in.
        _tmp = new RuleInfoList();
        // Copying the file name means a later Save on the new list writes to the same file the old
        // list came from.
        _tmp.FileName = _bounceManager.BounceRules.FileName;

        // Each entry passes pattern, category code and type code in the order buttonAdd_Click
        // uses; entries before the Special section omit the part argument, so they take the part
        // the three-argument RuleInfo constructor assigns. [\s\n] stands for any single whitespace
        // character between words, line breaks included.
        _tmp.Add(new RuleInfo(@"this[\s\n]message.*pending", 1, 2));
        _tmp.Add(new RuleInfo(@"failed after \S+ sent[\s\n]the[\s\n]message", 9, 2));
        // With Compiled as the only option, as buttonEdit_Click builds regexes, the dot does not
        // match \n; the \n* lets this phrase run across line breaks between mailbox and not
        // responding.
        _tmp.Add(new RuleInfo(@"mailbox.*\n*.*not responding", 21, 2));
        _tmp.Add(new RuleInfo(@"(?:size|quota).*(?:exceeded|exceed)", 7, 2));
        // [^\r\n]* keeps the match on one line, so does not accept and non-western must appear on
        // the same line of text.
        _tmp.Add(new RuleInfo(@"does[\s\n]not[\s\n]accept[^\r\n]*non-western", 15, 2));
        _tmp.Add(new RuleInfo(@"(?:over|out|exceed).*quota", 7, 2));
        _tmp.Add(new RuleInfo(@"space.*not.*enough", 7, 2));
        // The (?:alias|account|recipient|address|email|mailbox|user) group recurs in many patterns
        // below as a shared list of words for the addressee; each copy is separate, so editing one
        // rule leaves the others unchanged.
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*full", 7, 2));
        _tmp.Add(new RuleInfo(@"insufficient[\s\n]system[\s\n]storage", 7, 2));
        _tmp.Add(new RuleInfo(@"file[\s\n]too[\s\n]large", 6, 2));
        _tmp.Add(new RuleInfo(@"larger[\s\n]than.*limit", 6, 2));
        _tmp.Add(new RuleInfo(@"system.*busy", 1, 2));
        _tmp.Add(new RuleInfo(@"mail[\s\n]loop", 1, 2));
        _tmp.Add(new RuleInfo(@"resources[\s\n]temporarily[\s\n]unavailable", 1, 2));
        _tmp.Add(new RuleInfo(@"mailbox.*temporary[\s\n]error", 1, 2));
        _tmp.Add(new RuleInfo(@"deferred.*connected (?:refused|reset)", 1, 2));
        _tmp.Add(new RuleInfo(@"over.*quota", 7, 2));
        _tmp.Add(new RuleInfo(@"will[\s\n]keep[\s\n]trying[\s\n]until[\s\n]message", 1, 2));
        _tmp.Add(new RuleInfo(@"message.*not.*delivered.*(?:hour|day)", 1, 2));
        _tmp.Add(new RuleInfo(@"to[\s\n]verify[\s\n]your[\s\n]message", 20, 2));
        _tmp.Add(new RuleInfo(@"you[\s\n]are[\s\n]a[\s\n]person.*email.*program", 20, 2));
        _tmp.Add(new RuleInfo(@"control[\s\n]spam.*message.*approve", 20, 2));
        _tmp.Add(new RuleInfo(@"verify[\s\n]yourself[\s\n]by[\s\n]clicking", 20, 2));
        _tmp.Add(new RuleInfo(@"temporary[\s\n]local[\s\n]problem", 11, 1));
        _tmp.Add(new RuleInfo(@"system[\s\n]config[\s\n]error", 11, 1));
        _tmp.Add(new RuleInfo(@"i\/o[\s\n]error", 11, 1));
        _tmp.Add(new RuleInfo(@"connection.*broken", 11, 1));
        _tmp.Add(new RuleInfo(@"delivery.*suspend", 2, 1));
        _tmp.Add(new RuleInfo(@"could[\s\n]not.*trying[\s\n]to[\s\n]deliver", 2, 1));
        _tmp.Add(new RuleInfo(@"delivery.*recipient.*delayed", 2, 1));
        _tmp.Add(new RuleInfo(@"error.*connection[\s\n]timed[\s\n]out", 21, 1));
        _tmp.Add(new RuleInfo(@"connect.*\n.*operation[\s\n]timed[\s\n]out", 21, 1));
        _tmp.Add(new RuleInfo(@"no[\s\n]mailbox", 16, 3));
        _tmp.Add(new RuleInfo(@"can't[\s\n]find[\s\n]mailbox", 16, 3));
        _tmp.Add(new RuleInfo(@"can't[\s\n]create[\s\n]output", 16, 3));
        _tmp.Add(new RuleInfo(@"=D5=CA=BA=C5=B2=BB=B4=E6=D4=DA", 16, 3));
        _tmp.Add(new RuleInfo(@"unrouteable[\s\n]address", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user)[\s\n]is[\s\n]not[\s\n]present", 16, 3));
        _tmp.Add(new RuleInfo(@"unknown[\s\n]local-part", 16, 3));
        _tmp.Add(new RuleInfo(@"user[\s\n]unknown", 16, 3));
        _tmp.Add(new RuleInfo(@"invalid.*(?:alias|account|recipient|address|email|mailbox|user)", 16, 3));
        _tmp.Add(new RuleInfo(@"no[\s\n]such.*(?:alias|account|recipient|address|email|mailbox|user)", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*no.*accept.*mail", 16, 3));
        _tmp.Add(new RuleInfo(@"user[\s\n]unknow", 16, 3));
        _tmp.Add(new RuleInfo(@"does[\s\n]not[\s\n]like[\s\n]recipient", 16, 3));
        _tmp.Add(new RuleInfo(@"does[\s\n]not[\s\n]exist", 16, 3));
        _tmp.Add(new RuleInfo(@"recipient[\s\n]unknown", 16, 3));
        _tmp.Add(new RuleInfo(@"recipient[\s\n]failed[\s\n]permanently:", 16, 3));
        _tmp.Add(new RuleInfo(@"to[\s\n]deliver[\s\n]your[\s\n]message.*[\r\n].*permanent[\s\n]error", 16, 3));
        _tmp.Add(new RuleInfo(@"user[\s\n]doesn't[\s\n]have.*account", 16, 3));
        _tmp.Add(new RuleInfo(@"couldn't[\s\n]find[\s\n]any[\s\n]host[\s\n]named", 4, 3));
        _tmp.Add(new RuleInfo(@"wasn't[\s\n]able[\s\n]to[\s\n]establish[\s\n]an[\s\n]smtp[\s\n]connection", 4, 3));
        _tmp.Add(new RuleInfo(@"nonexistent[\s\n]domain", 4, 3));
        _tmp.Add(new RuleInfo(@"@.*host.*not[\s\n]found", 4, 3));
        _tmp.Add(new RuleInfo(@"user[\s\n]is[\s\n]inactive", 3, 3));
        _tmp.Add(new RuleInfo(@"inactive[\s\n]account", 3, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*has[\s\n]been[\s\n]expired", 3, 3));
        _tmp.Add(new RuleInfo(@"input\/output[\s\n]error", 11, 3));
        _tmp.Add(new RuleInfo(@"can[\s\n]not[\s\n]open[\s\n]new[\s\n]email[\s\n]file", 11, 3));
        _tmp.Add(new RuleInfo(@"550.*ongoing[\s\n]mail[\s\n]issue", 11, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*not.*list", 16, 3));
        _tmp.Add(new RuleInfo(@"user[\s\n]path[\s\n]no[\s\n]exist", 16, 3));
        _tmp.Add(new RuleInfo(@"relay.*(?:denied|prohibited)", 16, 3));
        _tmp.Add(new RuleInfo(@"no[\s\n]longer.*mail", 16, 3));
        _tmp.Add(new RuleInfo(@"list[\s\n]has[\s\n]no[\s\n]subscribers", 16, 3));
        _tmp.Add(new RuleInfo(@"mail.*alias.*not.*expanded", 16, 3));
        _tmp.Add(new RuleInfo(@"domain.*not.*registered", 16, 3));
        _tmp.Add(new RuleInfo(@"box[\s\n]error", 16, 3));
        _tmp.Add(new RuleInfo(@"address.*failed", 16, 3));
        _tmp.Add(new RuleInfo(@"timeout[\s\n]exceed", 16, 3));
        _tmp.Add(new RuleInfo(@"mail.*operation[\s\n](?:timeout|timed)", 16, 3));
        _tmp.Add(new RuleInfo(@"exceed.*max.*hop", 16, 3));
        _tmp.Add(new RuleInfo(@"pb[\s\n]error", 16, 3));
        _tmp.Add(new RuleInfo(@"command rejected", 4, 3));
        _tmp.Add(new RuleInfo(@"no[\s\n]route[\s\n]to[\s\n]host", 4, 3));
        _tmp.Add(new RuleInfo(@"does[\s\n]not[\s\n]accept[\s\n]incoming", 8, 3));
        _tmp.Add(new RuleInfo(@"no.*valid.*(?:alias|account|recipient|address|email|mailbox|user)", 16, 3));
        _tmp.Add(new RuleInfo(@"invalid.*(?:alias|account|recipient|address|email|mailbox|user)", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*(?:disabled|discontinued|not valid)", 16, 3));
        _tmp.Add(new RuleInfo(@"user doesn't have.*account", 16, 3));
        _tmp.Add(new RuleInfo(@"domain[\s\n]does[\s\n]not[\s\n]exist", 16, 3));
        _tmp.Add(new RuleInfo(@"error.*no[\s\n]mail[\s\n]server", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:unknown|illegal).*(?:alias|account|recipient|address|email|mailbox|user)", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*(?:un|not\s+)available", 16, 3));
        _tmp.Add(new RuleInfo(@"no[\s\n](?:alias|account|recipient|address|email|mailbox|user)", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*(?:unknown|disabled)", 16, 3));
        _tmp.Add(new RuleInfo(@"no[\s\n]such[\s\n](?:alias|account|recipient|address|email|mailbox|user)", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*not found", 16, 3));
        _tmp.Add(new RuleInfo(@"deactivated (?:alias|account|recipient|address|email|mailbox|user)", 16, 3));
        _tmp.Add(new RuleInfo(@"wrong[\s\n](?:alias|account|recipient|address|email|mailbox|user)", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:unknown|bad).*(?:alias|account|recipient|address|email|mailbox|user)", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*not ok", 16, 3));
        _tmp.Add(new RuleInfo(@"access.*denied", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*lookup.*fail", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:recipient|address|email|mailbox|user).*not.*member of domain", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*cannot be verified", 16, 3));
        _tmp.Add(new RuleInfo(@"unable[\s\n]to[\s\n]relay", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*(?:n't|not) exist", 16, 3));
        _tmp.Add(new RuleInfo(@"not[\s\n]have[\s\n]an[\s\n]account", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*is not allowed", 16, 3));
        _tmp.Add(new RuleInfo(@"user[\s\n]unknown", 16, 3));
        _tmp.Add(new RuleInfo(@"service[\s\n]unavailable", 16, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user)(.*)invalid", 16, 3));
        _tmp.Add(new RuleInfo(@"deferred.*no such.*(?:file|directory)", 16, 3));
        _tmp.Add(new RuleInfo(@"mail receiving disabled", 16, 3));
        _tmp.Add(new RuleInfo(@"bad.*(?:alias|account|recipient|address|email|mailbox|user)", 16, 3));
        _tmp.Add(new RuleInfo(@"not.*delivered.*incorrect.*(?:email|e-mail|recipient|address|mailbox|user)", 16, 3));
        _tmp.Add(new RuleInfo(@"recipnotfound", 16, 3));
        _tmp.Add(new RuleInfo(@"inactive.*(?:alias|account|recipient|address|email|mailbox|user)", 3, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user).*(?:suspend|expire|inactiv|restrict|locked|no longer exist|not activated)", 3, 3));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user) refused", 8, 3));
        _tmp.Add(new RuleInfo(@"sender.*not", 8, 3));
        _tmp.Add(new RuleInfo(@"message refused", 9, 3));
        _tmp.Add(new RuleInfo(@"no permit", 10, 3));
        _tmp.Add(new RuleInfo(@"domain isn't in.*allowed rcpthost", 10, 3));
        _tmp.Add(new RuleInfo(@"auth failed", 10, 3));
        _tmp.Add(new RuleInfo(@"relay.*not.*(?:permit|allow)", 10, 3));
        _tmp.Add(new RuleInfo(@"not local host", 10, 3));
        _tmp.Add(new RuleInfo(@"unauthorized relay", 10, 3));
        _tmp.Add(new RuleInfo(@"transaction.*fail", 10, 3));
        _tmp.Add(new RuleInfo(@"connection[\s\n]refused", 10, 3));
        _tmp.Add(new RuleInfo(@"invalid data", 10, 3));
        _tmp.Add(new RuleInfo(@"local user only", 10, 3));
        _tmp.Add(new RuleInfo(@"not.*permit.*to", 10, 3));
        _tmp.Add(new RuleInfo(@"(?:mime|content).*(?:error|reject)", 10, 3));
        _tmp.Add(new RuleInfo(@"mail data refused.*aisp", 10, 3));
        _tmp.Add(new RuleInfo(@"host[\s\n]unknown", 4, 3));
        _tmp.Add(new RuleInfo(@"unknown[\s\n]host", 4, 3));
        _tmp.Add(new RuleInfo(@"specified domain.*not.*allow", 4, 3));
        _tmp.Add(new RuleInfo(@"unrouteable address", 4, 3));
        _tmp.Add(new RuleInfo(@"invalid host name", 4, 3));
        _tmp.Add(new RuleInfo(@"deferred.*no route to host", 4, 3));
        _tmp.Add(new RuleInfo(@"name server timeout", 4, 3));
        _tmp.Add(new RuleInfo(@"deferred.*connected.*tim(?:e|ed).*out", 4, 3));
        _tmp.Add(new RuleInfo(@"deferred.*host name lookup failure", 4, 3));
        _tmp.Add(new RuleInfo(@"mx list.*point.*back", 5, 3));
        _tmp.Add(new RuleInfo(@"delivery[\s\n]to[\s\n]the[\s\n]following[\s\n]recipients[\s\n]failed", 17, 2));
        _tmp.Add(new RuleInfo(@"group.*contact.*\n*.*doesn.*exist", 16, 3));
        _tmp.Add(new RuleInfo(@"că[\s\n]grupul[\s\n]pe[\s\n]care[\s\n]aţi[\s\n]încercat[\s\n]să[\s\n]îl", 16, 3));
        _tmp.Add(new RuleInfo(@"o[\s\n]grupo[\s\n]que[\s\n]você[\s\n]tentou[\s\n]contatar", 16, 3));
        _tmp.Add(new RuleInfo(@"grupo[\s\n]con[\s\n]el[\s\n]que[\s\n]has[\s\n]intentado[\s\n]ponerte", 16, 3));
        _tmp.Add(new RuleInfo(@"نكتب إليك لنخبرك أن المجم", 16, 3));
        _tmp.Add(new RuleInfo(@"menyampaikan bahwa grup yang anda coba", 16, 3));
        _tmp.Add(new RuleInfo(@"bahawa kumpulan yang anda cuba", 16, 3));
        _tmp.Add(new RuleInfo(@"biết[\s\n]rằng nhóm mà bạn[\s\n]đang cố tìm", 16, 3));
        _tmp.Add(new RuleInfo(@"che il gruppo che hai provato a contattare", 16, 3));
        _tmp.Add(new RuleInfo(@"dass die gruppe, mit der sie in kontakt", 16, 3));
        _tmp.Add(new RuleInfo(@"ya da bu grupta yayın yapma izninizin", 16, 3));
        _tmp.Add(new RuleInfo(@"或是您沒有在其中留言的權限", 16, 3));
        _tmp.Add(new RuleInfo(@"ن وسیله به شما اطلاع می دهیم گروهی", 16, 3));
        _tmp.Add(new RuleInfo(@"de que o grupo que tentou contactar", 16, 3));
        _tmp.Add(new RuleInfo(@"Übermittlung an folgende empfänger fehlgeschlagen", 16, 3));
        _tmp.Add(new RuleInfo(@"Échec de la remise aux destinataires suivants", 16, 3));
        _tmp.Add(new RuleInfo(@"bounce.*administrator", 16, 3));
        _tmp.Add(new RuleInfo(@"<.*>.*disabled", 16, 3));
        _tmp.Add(new RuleInfo(@"not our customer", 16, 3));
        // Such a pattern requires its fragments in this order on one line, e.g. "forward ... mail
        // ... 4 hours ... given up".
        _tmp.Add(new RuleInfo(@"(?:forward|send).*(?:mail|message).*(?:hour|day).*(:?give|given)[\s\n]up", 11, 3));
        _tmp.Add(new RuleInfo(@"(?:mail|message).*not.*collect.*days", 16, 3));
        _tmp.Add(new RuleInfo(@"recipient.*aborted[\s\n]after", 16, 3));
        _tmp.Add(new RuleInfo(@"no.*one.*with.*email", 16, 3));
        // Rules from here to the next blank line use type code 5 with category codes 13, 14 and
        // 22, rather than the codes of the delivery-failure rules above.
        _tmp.Add(new RuleInfo(@"automatically[\s\n]generated[\s\n]response", 13, 5));
        _tmp.Add(new RuleInfo(@"^autoreply[\s\n]message[\s\n]from", 13, 5));
        _tmp.Add(new RuleInfo(@"is[\s\n]an[\s\n]auto.*(?:email|response|message|reply)", 13, 5));
        _tmp.Add(new RuleInfo(@"do[\s\n]not[\s\n](?:respond|reply)[\s\n]to[\s\n]this.*mail", 13, 5));
        _tmp.Add(new RuleInfo(@"am[\s\n]out[\s\n]of[\s\n]network[\s\n]for[\s\n]a[\s\n]while", 13, 5));
        _tmp.Add(new RuleInfo(@"message.*been[\s\n]automatically[\s\n]generated", 14, 5));
        _tmp.Add(new RuleInfo(@"wurde[\s\n]automatisch[\s\n]als[\s\n]antwort", 13, 5));
        _tmp.Add(new RuleInfo(@"out of.*office", 13, 5));
        _tmp.Add(new RuleInfo(@"email.*sending[\s\n]to[\s\n]has[\s\n]changed", 22, 5));
        _tmp.Add(new RuleInfo(@"sent[\s\n]to.*old[\s\n]email", 22, 5));
        _tmp.Add(new RuleInfo(@"bulk.*ube", 12, 4));
        _tmp.Add(new RuleInfo(@"message.*spam", 12, 4));
        _tmp.Add(new RuleInfo(@"(?:message|address).*not[\s\n]accepted", 12, 4));
        _tmp.Add(new RuleInfo(@"(?:alias|account|recipient|address|email|mailbox|user|message).*reject", 12, 4));
        _tmp.Add(new RuleInfo(@"sender[\s\n]is[\s\n]rejected", 12, 4));
        _tmp.Add(new RuleInfo(@"message.*rejected.*spam", 12, 4));
        _tmp.Add(new RuleInfo(@"client[\s\n]host[\s\n]rejected", 12, 4));
        _tmp.Add(new RuleInfo(@"mail[\s\n]from(.*)mismatches[\s\n]client[\s\n]ip", 12, 4));
        _tmp.Add(new RuleInfo(@"(?:greylisted|greylisting|graylisted|graylisting)", 12, 4));
        _tmp.Add(new RuleInfo(@"denyip", 12, 4));
        _tmp.Add(new RuleInfo(@"client[\s\n]host.*blocked", 12, 4));
        _tmp.Add(new RuleInfo(@"mail.*reject", 12, 4));
        _tmp.Add(new RuleInfo(@"message from.*rejected", 12, 4));
        _tmp.Add(new RuleInfo(@"spam.*detect", 12, 4));
        _tmp.Add(new RuleInfo(@"reject.*spam", 12, 4));
        _tmp.Add(new RuleInfo(@"spamtrap", 12, 4));
        _tmp.Add(new RuleInfo(@"verify[\s\n]mailfrom[\s\n]failed", 12, 4));
        _tmp.Add(new RuleInfo(@"mail.*from.*mismatch", 12, 4));
        _tmp.Add(new RuleInfo(@"spam[\s\n]scale", 12, 4));
        _tmp.Add(new RuleInfo(@"client[\s\n]host[\s\n]bypass", 12, 4));
        _tmp.Add(new RuleInfo(@"junk[\s\n]mail", 12, 4));
        _tmp.Add(new RuleInfo(@"message[\s\n]filtered", 12, 4));
        _tmp.Add(new RuleInfo(@"subject.*consider.*spam", 12, 4));
        _tmp.Add(new RuleInfo(@"user.*doesn.*want.*receive", 12, 4));
        _tmp.Add(new RuleInfo(@"has[\s\n]been[\s\n]detected.*[\r\n].*moved[\s\n]to[\s\n]the[\s\n]bad[\s\n]message", 12, 4));
        _tmp.Add(new RuleInfo(@"blocked[\s\n]by.*(?:spam|firewall)", 12, 4));
        _tmp.Add(new RuleInfo(@"message.*delivered.*security[\s\n]policies", 12, 4));
        _tmp.Add(new RuleInfo(@"smtp.*return.*message.*reject", 12, 4));
        _tmp.Add(new RuleInfo(@"spam[\s\n]blocker.*mail", 12, 4));
        _tmp.Add(new RuleInfo(@"not.*reached", 16, 3));
        // [^\n\r]+ needs at least one character between the two words and keeps them on the same
        // line, so "delivery failed" with one space matches but a line break between them does
        // not.
        _tmp.Add(new RuleInfo(@"delivery[^\n\r]+failed", 16, 3));
        _tmp.Add(new RuleInfo(@"failed.*deliver", 16, 3));
        _tmp.Add(new RuleInfo(@"was[\s\n]not[\s\n]delivered", 16, 3));
        _tmp.Add(new RuleInfo(@"message.*could[\s\n]not[\s\n]be[\s\n]delivered", 16, 3));
        _tmp.Add(new RuleInfo(@"unable[\s\n]to[\s\n]process.*message", 16, 3));

        // Special:

        _tmp.Add(new RuleInfo(@"subscribe", 19, 6, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"unsubscribe", 18, 6, BouncePart.Subject));

        //Auto reply

        _tmp.Add(new RuleInfo(@"\x5Bauto[-\s]reply\x5D", 13, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"autoreply", 13, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"link exchange re:", 13, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"thanks re:", 13, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"out of.*office", 13, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"absence re:", 13, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"auto:", 13, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"email acknowledgement", 13, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"auto.*respon", 13, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"thank you for your enquiry", 13, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"auto acknowledgement.*:", 13, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"please confirm your request to join", 20, 5, BouncePart.Subject));

        // The capture group matches an address-like token: one or more characters that are not
        // whitespace or any of = & ; > < : ( ), then @, more of the same characters, a dot, and a
        // tail ending in a word character; "not listed" must follow later on the same line.
        _tmp.Add(new RuleInfo(@"([^ \f\n\r\t\v=&;><:\(\)]+@[^ \f\n\r\t\v=&;><:\(\)]+\.[^ \f\n\r\t\v=&;><:\(\)]+\w).*not listed", 16, 3, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"(?:timed out|timeout|failed).*mail", 16, 3, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"delivery.*(?:fail|error)", 16, 3, BouncePart.Subject));
        // Matches both "could not send message" and "can not send message"; the alternation covers
        // only those two words.
        _tmp.Add(new RuleInfo(@"(?:could|can) not send message", 2, 2, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"(?:delivery|message).*delayed", 2, 2, BouncePart.Subject));

        _tmp.Add(new RuleInfo(@"email address change", 22, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"change.*email", 22, 5, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"challenge response", 20, 5, BouncePart.Subject));
        // Matches any square-bracketed text containing spam, e.g. "[SPAM]" or "[possible spam]" in
        // lowercase, since the brackets are escaped as \x5b and \x5d.
        _tmp.Add(new RuleInfo(@"\x5b.*spam.*\x5d", 12, 4, BouncePart.Subject));
        _tmp.Add(new RuleInfo(@"returned mail:", 12, 4, BouncePart.Subject));

        // Swaps the manager's rule list by reference; the rules shown before are replaced in
        // memory with the list built above.
        _bounceManager.BounceRules = _tmp;
        // Rebinding clears the grid and lists the new rules, restoring the row-index-to-rule-index
        // match the other handlers rely on.
        Bind(_bounceManager);
      }
    }

    /// <summary>
    /// Writes a row's check state into the matching rule's Enabled flag and saves immediately, so
    /// each toggle reaches the file on its own.
    /// </summary>
    private void listViewRules_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
      // Returns early while the grid has no rows, so nothing is written and no Save happens in
      // that state.
      if (listViewRules.Items.Count == 0) return;

      // The row index is used as the rule index; for example, checking the third row sets
      // BounceRules[2].Enabled to true.
      _bounceManager.BounceRules[e.Item.Index].Enabled = e.Item.Checked;
      _bounceManager.BounceRules.Save();
    }
  }
}
