/*
 * Event-handler signatures for progress, error and completion reporting during data conversion,
 * plus the set of source formats it names.
 */
using System;

namespace DataConversion
{
    public delegate void InitProgressHandler(object sender, InitProgressEventArgs args);
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs args);
    public delegate void ErrorHandler(object sender, ErrorArgs args);
    public delegate void ProgressCompletedHandler(object sender, EventArgs args);

    public enum DataSourceFormat
    {
        Access,
        dBaseIII,
        dBaseIV,
        dBaseV,
        Excel3,
        DataLink,
        Text,
        Excel4,
        Excel5,
        Excel97,
        Excel2000,
        WAB,
        Outlook
    }
}
