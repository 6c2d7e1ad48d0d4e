using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Common;

namespace Mailer
{
	/// <summary>
	/// The HTML editor of messages and templates. The MSHTML editor can't run here, so it edits the
	/// HTML source as text.
	/// </summary>
	public class HTMLEditorBox : UserControl
	{
		public TextBox textBox;
		public bool IsHtml = true;
		/// <summary>
		/// The folder of the opened file, where the page's relative images are.
		/// </summary>
		public string BaseUrl;

		public HTMLEditorBox()
		{
			textBox = new TextBox();
			textBox.Multiline = true;
			textBox.ScrollBars = ScrollBars.Both;
			textBox.AcceptsReturn = textBox.AcceptsTab = true;
			textBox.Dock = DockStyle.Fill;
			Controls.Add(textBox);
			Name = "HTMLEditorBox";
		}

		/// <summary>
		/// Text editing never runs in the background.
		/// </summary>
		public bool Buzy
		{
			get { return false; }
		}

		/// <summary>
		/// Starts an empty document.
		/// </summary>
		public void Bind()
		{
			textBox.Text = "";
			BaseUrl = null;
		}

		/// <summary>
		/// Asks for an HTML file and loads it; returns its path, or null when cancelled.
		/// </summary>
		public string OpenFile()
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "HTML files (*.htm;*.html)|*.htm;*.html|All files (*.*)|*.*";
			if (dlg.ShowDialog(this) != DialogResult.OK)
				return null;
			Load(dlg.FileName);
			return dlg.FileName;
		}

		public void Load(string fileName)
		{
			textBox.Text = File.ReadAllText(fileName);
			BaseUrl = Path.GetDirectoryName(Path.GetFullPath(fileName));
		}

		/// <summary>
		/// Writes the page as dir\Message.htm.
		/// </summary>
		public void Save2(string dir)
		{
			File.WriteAllText(Path.Combine(dir, "Message.htm"), textBox.Text);
		}

		/// <summary>
		/// The text editor makes no temporary copies.
		/// </summary>
		public void DeleteTempFiles()
		{
		}

		/// <summary>
		/// The page as CampaignMessage.Build takes it, its text part the HTML without tags.
		/// </summary>
		public HtmlEditorDocument Document
		{
			get
			{
				HtmlEditorDocument document = new HtmlEditorDocument();
				document.IsHtml = IsHtml;
				document.Html = textBox.Text;
				document.Text = IsHtml ? System.Web.HttpUtility.HtmlDecode(Regex.Replace(textBox.Text, "<[^>]*>", "")).Trim() : textBox.Text;
				document.Charset = "utf-8";
				document.BaseUrl = BaseUrl;
				return document;
			}
		}
	}
}
