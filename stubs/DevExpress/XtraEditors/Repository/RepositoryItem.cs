// Stand-in for DevExpress.XtraEditors.Repository (DevExpress WinForms, not served here): the Properties
// objects of the editors, passing what is set on to the WinForms control, and the image combo box
// that a grid column shows its values with.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItem : Component, ISupportInitialize
	{
		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		readonly TextBox owner;

		public RepositoryItemTextEdit(TextBox owner)
		{
			this.owner = owner;
		}

		public bool ReadOnly
		{
			get { return owner.ReadOnly; }
			set { owner.ReadOnly = value; }
		}
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		readonly CheckBox owner;

		public RepositoryItemCheckEdit(CheckBox owner)
		{
			this.owner = owner;
		}

		public string Caption
		{
			get { return owner.Text; }
			set { owner.Text = value; }
		}
	}

	public class RepositoryItemComboBox : RepositoryItem
	{
		readonly ComboBox owner;

		public RepositoryItemComboBox(ComboBox owner)
		{
			this.owner = owner;
		}

		public ComboBox.ObjectCollection Items
		{
			get { return owner.Items; }
		}

		/// <summary>
		/// This stub keeps the buttons added here but never shows them; DevExpress draws them on
		/// the editor.
		/// </summary>
		public List<EditorButton> Buttons { get; } = new List<EditorButton>();

		public TextEditStyles TextEditStyle
		{
			get { return owner.DropDownStyle == ComboBoxStyle.DropDownList ? TextEditStyles.DisableTextEditor : TextEditStyles.Standard; }
			set { owner.DropDownStyle = value == TextEditStyles.DisableTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
		}
	}

	public class RepositoryItemRadioGroup : RepositoryItem
	{
		public RepositoryItemRadioGroup(RadioGroup owner)
		{
			Items = new RadioGroupItemCollection(owner);
		}

		public RadioGroupItemCollection Items { get; }
	}

	public class RadioGroupItemCollection : List<RadioGroupItem>
	{
		readonly RadioGroup owner;

		public RadioGroupItemCollection(RadioGroup owner)
		{
			this.owner = owner;
		}

		public new void AddRange(IEnumerable<RadioGroupItem> items)
		{
			foreach (RadioGroupItem item in items)
			{
				Add(item);
				owner.AddItem(item);
			}
		}
	}

	public class RepositoryItemImageComboBox : RepositoryItem
	{
		public string Name { get; set; }
		public string AccessibleName { get; set; }
		public string AccessibleDescription { get; set; }
		public List<EditorButton> Buttons { get; } = new List<EditorButton>();
		public List<ImageComboBoxItem> Items { get; } = new List<ImageComboBoxItem>();
		public ImageList SmallImages { get; set; }

		internal Image GetImage(object value)
		{
			foreach (ImageComboBoxItem item in Items)
				if (Equals(item.Value, value) && SmallImages != null && item.ImageIndex >= 0 && item.ImageIndex < SmallImages.Images.Count)
					return SmallImages.Images[item.ImageIndex];
			return null;
		}
	}
}
