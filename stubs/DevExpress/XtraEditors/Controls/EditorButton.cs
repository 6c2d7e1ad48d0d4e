// Stand-in for DevExpress.XtraEditors.Controls (DevExpress WinForms, not served here): the editor buttons
// and the items of radio groups and image combo boxes.
namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Combo }

	public enum TextEditStyles { Standard, DisableTextEditor }

	public class EditorButton
	{
		public EditorButton(ButtonPredefines kind) { }
	}

	public class RadioGroupItem
	{
		public RadioGroupItem(object value, string description)
		{
			Value = value;
			Description = description;
		}

		public object Value { get; }
		public string Description { get; }
	}

	public class ImageComboBoxItem
	{
		public ImageComboBoxItem(string description, object value, int imageIndex)
		{
			Description = description;
			Value = value;
			ImageIndex = imageIndex;
		}

		public string Description { get; }
		public object Value { get; }
		public int ImageIndex { get; }
	}
}
