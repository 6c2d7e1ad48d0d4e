/*
 * Collects POP3 account settings for the current user from two registry trees into one Accounts
 * list, Outlook's tree first and then Outlook Express's. GetAccounts creates the list, and
 * GetAccountsFromRegKey appends one Account for each subkey that has a POP3 Server value.
 * GetEmailAddress takes the SMTP address of the first account found, or an empty string when there
 * are none.
 */
using System;

namespace Common
{
  public class OutlookAccounts
  {
    const string MOOKeyAccounts  = @"Software\Microsoft\Office\Outlook\OMI Account Manager\Accounts";
    const string MOEKeyAccounts  = @"Software\Microsoft\Internet Account Manager\Accounts";
    
    /// <summary>
    /// Get EmailAddress from MS Outlook Account
    /// </summary>
    /// <returns>EmailAddress</returns>
    public static string GetEmailAddress()
    {
      Accounts accounts = GetAccounts();
      if (accounts.Count>0)
        return accounts[0].SMTPEmailAddress;
      else
        return string.Empty;
    }
    
    /// <summary>
    /// Get accounts from MS Outlook/OE Accounts
    /// </summary>
    /// <returns>list of accounts</returns>
    public static Accounts GetAccounts()
    {
      Microsoft.Win32.RegistryKey regkey     = null;
      Accounts accounts = new Accounts();

      // Outlook
      regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(MOOKeyAccounts);
      if (regkey!=null) 
        GetAccountsFromRegKey(accounts, regkey);

      // OE
      regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(MOEKeyAccounts);
      if (regkey!=null) 
        GetAccountsFromRegKey(accounts, regkey);
      
      return accounts;
    }
        
    #region private functions
    /// <summary>
    /// A missing value becomes an empty string; any other value is converted with ToString.
    /// </summary>
    private static string GetValue(Microsoft.Win32.RegistryKey key, string name)
    {
      if (key.GetValue(name)!=null) 
        return key.GetValue(name).ToString(); 
      return string.Empty;
    }

    private static void GetAccountsFromRegKey(Accounts Accounts, Microsoft.Win32.RegistryKey regkey)
    {
      // Any exception is reported through ExMgr.Alert and ends the scan of this tree; accounts
      // added before it stay in the list.
      try 
      {
        // Get outlook pop accounts
        foreach (string name in regkey.GetSubKeyNames()) 
        {
          Microsoft.Win32.RegistryKey key = regkey.OpenSubKey(name);
          // Find popaccounts
          if (key.GetValue("POP3 Server")!=null)
          {
            Account account = new Account();
            // read properties
            account.AccountName             = GetValue(key, "Account Name");
            account.Host                    = GetValue(key, "POP3 Server");
            // A missing or non-numeric port makes Convert throw, and the empty catch leaves Port
            // as the new Account had it.
            try{account.Port                = Convert.ToInt32(GetValue(key, "POP3 Port"));}catch{}
            account.User                    = GetValue(key, "POP3 User Name");
            account.SecureConnection        = GetValue(key, "POP3 Secure Connection");
            // The raw value is converted: a missing value gives false and a numeric value is true
            // when non-zero; a value that can't be converted leaves Checked unchanged.
            try{account.Checked             = Convert.ToBoolean(key.GetValue("POP3 Skip Account"));}catch{}
            account.SMTPDisplayName         = GetValue(key, "SMTP Display Name");
            account.SMTPEmailAddress        = GetValue(key, "SMTP Email Address");
            account.SMTPServer              = GetValue(key, "SMTP Server");
            account.SMTPPort                = GetValue(key, "SMTP Port");
            account.SMTPUserName            = GetValue(key, "SMTP User Name");
            account.SMTPSecureConnection    = GetValue(key, "SMTP Secure Connection");
            // add to list
            Accounts.Add(account);
          }
        }

      } 
      catch(Exception ex) 
      {
        ExMgr.Alert(ex);
      }
    }  
    #endregion
  }
}
