using System;
using System.Collections.Generic;

namespace Common
{
  /// <summary>
  /// The POP3 accounts; a list loaded from FileName writes itself back after each change.
  /// </summary>
  [Serializable]
  public class Accounts : List<Account>
  {
    public string FileName;

    public void Save()
    {
      if (FileName == null) return;
      BinarySerializer.Serialize(FileName, this);
    }

    /// <summary>
    /// A missing or unreadable file gives an empty list.
    /// </summary>
    public static Accounts Load(string fileName)
    {
      Accounts accounts = null;
      try
      {
        accounts = (Accounts)BinarySerializer.Deserialize(fileName);
      }
      catch (Exception ex)
      {
        ExMgr.Alert(ex);
      }
      if (accounts == null)
        accounts = new Accounts();
      accounts.FileName = fileName;
      return accounts;
    }

    public new Account this[int index]
    {
      get { return base[index]; }
      set
      {
        base[index] = value;
        Save();
      }
    }

    public new void Add(Account account)
    {
      base.Add(account);
      Save();
    }

    public new void RemoveAt(int index)
    {
      base.RemoveAt(index);
      Save();
    }
  }
}
