namespace Common
{
	/// <summary>
	/// Base of the suite's dialogs: an XtraForm, so each dialog sets its look through Appearance.
	/// </summary>
	public class DialogBase : DevExpress.XtraEditors.XtraForm
	{
	}
}
