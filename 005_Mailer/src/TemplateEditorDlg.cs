/*
 * A dialog that edits a mail template in an HTML editor, with Open and Save toolbar buttons. Bind
 * must be called first: it stores the template, records whether it is new, and binds the editor.
 * Saving a new template asks for a name not yet used under Folders.Templates and creates that
 * folder with a preview image and an html subfolder. Every save then writes the editor content
 * into Template.HTMLDirName, deletes temp files and closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;

namespace Mailer
{
	public class TemplateEditorDlg : Common.DialogBase
	{
		public HTMLEditorBox htmlEditorBox;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton toolBarButtonSave;
		private System.Windows.Forms.ImageList imageList;
		private System.ComponentModel.IContainer components;
		private Template Template;
		private System.Windows.Forms.ToolBarButton toolBarButtonOpen;
		private bool New;
		public string SourceFileName;
		public TemplateEditorDlg()
		{
			InitializeComponent();
		}

		public void Bind(Template template, bool edit)
		{
			this.Template = template;
			// edit=false marks the template as new, so Save creates its folders. Otherwise Save
			// writes straight to the existing Template.HTMLDirName.
			this.New = !edit;
			this.htmlEditorBox.Bind();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)	components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateEditorDlg));
			this.htmlEditorBox = new Mailer.HTMLEditorBox();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButtonOpen = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSave = new System.Windows.Forms.ToolBarButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// htmlEditorBox
			// 
			resources.ApplyResources(this.htmlEditorBox, "htmlEditorBox");
			this.htmlEditorBox.IsHtml = true;
			this.htmlEditorBox.Name = "htmlEditorBox";
			// 
			// toolBar
			// 
			resources.ApplyResources(this.toolBar, "toolBar");
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarButtonOpen,
																					   this.toolBarButtonSave});
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Name = "toolBar";
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButtonOpen
			// 
			resources.ApplyResources(this.toolBarButtonOpen, "toolBarButtonOpen");
			this.toolBarButtonOpen.Name = "toolBarButtonOpen";
			// 
			// toolBarButtonSave
			// 
			resources.ApplyResources(this.toolBarButtonSave, "toolBarButtonSave");
			this.toolBarButtonSave.Name = "toolBarButtonSave";
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			// 
			// TemplateEditorDlg
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.htmlEditorBox);
			this.Controls.Add(this.toolBar);
			this.Name = "TemplateEditorDlg";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == toolBarButtonSave)
			{
				this.Save();
			}
			if (e.Button == toolBarButtonOpen)
			{
				// The opened path is kept in SourceFileName for the caller to read after the
				// dialog closes.
				this.SourceFileName = this.htmlEditorBox.OpenFile();
			}
		}

		public void Save()
		{
			// While the editor is busy, the save is refused and the dialog stays open.
			if (htmlEditorBox.Buzy)
			{
				MessageBox.Show(this, Properties.messages.HTML_editor_is_busy__Please_wait_, Properties.messages.Attention, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			Common.HtmlEditorDocument doc = new Common.HtmlEditorDocument();
			if (this.New)
			{
				Common.EnterNameDlg d = new Common.EnterNameDlg();
				d.textBoxName.Text = Template.Name;
				bool ex = false;
				// Prompts again until the name matches no folder under Folders.Templates. Cancel
				// returns before anything is created on disk.
				do{
					if (d.ShowDialog() != DialogResult.OK) return;
					ex = Directory.Exists(Path.Combine(Folders.Templates, d.textBoxName.Text));
					if (ex)
					{
						Common.Dialogs.Information(string.Format("{0} \r\n {1}", Properties.messages.Template_already_exists_,
							Properties.messages.Please__enter_other_name_));
					}
				}
				while(ex);
				Template.Name = d.textBoxName.Text;
				// Creates Templates\<Name> with Preview.JPG copied from the shipped "User Image.JPG", plus an
				// html subfolder that receives the page.
				DirectoryInfo dirInfo = new DirectoryInfo(Folders.Templates);
				// Template.Name becomes a folder name as typed, so it must be a valid path
				// segment.
				dirInfo = dirInfo.CreateSubdirectory(Template.Name);
				Template.ImageFileName = Path.Combine(dirInfo.FullName, "Preview.JPG");
				File.Copy(FileNames.UserImage, Template.ImageFileName);
				Template.FullName = dirInfo.FullName;
				dirInfo = dirInfo.CreateSubdirectory("html");
				this.Template.HTMLDirName = dirInfo.FullName;
			}
			this.htmlEditorBox.Save2(Template.HTMLDirName);
			this.htmlEditorBox.DeleteTempFiles();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			this.htmlEditorBox.OpenFile();
		}

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			this.Save();
		}

	}
}
