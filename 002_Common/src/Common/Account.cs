using System;
using System.Collections;

namespace Common
{
  /// <summary>
  /// A POP3 mailbox that bounced messages are read from, with what Outlook keeps of the account.
  /// </summary>
  [Serializable]
  public class Account
  {
    public string AccountName = "";
    public string Host = "";
    public int Port = 110;
    public string User = "";
    public string Password = "";
    public bool LeaveMessagesOnServer = true;
    public bool Checked = true;
    /// <summary>
    /// "1" for SSL, as Outlook keeps it.
    /// </summary>
    public string SecureConnection = "";
    public string SMTPDisplayName;
    public string SMTPEmailAddress;
    public string SMTPServer;
    public string SMTPPort;
    public string SMTPUserName;
    public string SMTPSecureConnection;

    [NonSerialized]
    private ArrayList bouncedEmails;

    public bool UseSSL
    {
      get { return SecureConnection == "1"; }
      set { SecureConnection = value ? "1" : "0"; }
    }

    public string Name
    {
      get { return AccountName.Length > 0 ? AccountName : User + "@" + Host; }
    }

    /// <summary>
    /// What the last run found in the mailbox; not saved with the account.
    /// </summary>
    public ArrayList BouncedEmails
    {
      get
      {
        if (bouncedEmails == null)
          bouncedEmails = new ArrayList();
        return bouncedEmails;
      }
    }
  }
}
