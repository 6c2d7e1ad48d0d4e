/*
 * Shared enumerations and delegate signatures for the Common and Common.Query namespaces; the file
 * holds only declarations with no logic, so the values and signatures fixed here are what other
 * code switches on, stores or invokes.
 */
using System;

namespace Common
{
    public enum DatabaseStatusEnum
    {
        Closed,
        Open,
        Failed,
        FileDoesNotExist
    }

    public enum DBLocationType
    {
        File,
        Server,
        Directory
    }

    public enum DataProviderEnum
    {
        Access,
        MSSQL,
        Oracle,
        MySQL,
        Excel,
        DBase,
        Text,
        Other,
        Foxpro,
        /// <summary>
        /// FoxPro is an alias of Foxpro, so both names share the value 8 and compare equal, and
        /// OracleODBC takes the next value, 9.
        /// </summary>
        FoxPro = Foxpro, OracleODBC
    }

    public enum BoolTypeEnum
    {
        True,
        False,
        Inquire,
        All
    }

    public enum DialogMode
    {
        New,
        Edit
    }

    /// <summary>
    /// Режим контрола
    /// </summary>
    public enum ControlMode
    {
        Edit,
        View
    }

    /// <summary>
    /// Тип сериализации
    /// </summary>
    public enum SerializationType
    {
        Binary, Soap
    }           

    public enum Edition
    {
        Free,
        Standard,
        Professional,
        Enterprise,
        Server
    }
    
    #region Делегаты

    public delegate void VoidStringDelegate(string text);
    public delegate void VoidStringBoolDelegate(string text, bool isChecked);
    public delegate void delegateSendWebBugReport(string report, string message, string desription);
    public delegate void delegateSendBugReport(string message, string desription);
    public delegate void delegateWriteToLog(string source, string info, string desription);

    #endregion

    #region Делегаты

    public delegate void VoidDelegate();
    public delegate void BoolDelegate(bool param);
    public delegate void IntDelegate(int number);
    public delegate void ChangedHandle(); // method that have no parms and not return value.
    /// <summary>
    /// Reports the outcome of one send to an address, together with the SMTP server used, its reply
    /// text and a log.
    /// </summary>
    public delegate void UpdateDelegate(string email, SendingResult result, string SMTPServer, string SMTPServerReply, string log);  

    #endregion

    public enum ChangeType
    {
        Added,
        Updated,
        Deleted
    }

    /// <summary>
    /// Values are given explicitly from 0 to 10, so the numbers stay fixed if members are
    /// reordered; Default is 0, which is also what an uninitialized field of this type holds.
    /// </summary>
    public enum CurrentLanguage
    {
        Default=0,
        English=1,
        German=2,
        French=3,
        Italian=4,
        Spanish=5,
        Russian=6,
        Turkish=7,
        Romanian=8,
        Portuguese=9,
        Chinese=10
    }

}

namespace Common.Query
{
    [Serializable]
    public enum Sort
    {
        None,
        Ascendent,
        Descendent
    }
}
