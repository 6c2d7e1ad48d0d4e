// Stand-in for DevExpress.Utils.DefaultBoolean and ToolTipIconType (DevExpress WinForms, not served here).
namespace DevExpress.Utils
{
	public enum DefaultBoolean { True, False, Default }

	public enum ToolTipIconType { None }
}
