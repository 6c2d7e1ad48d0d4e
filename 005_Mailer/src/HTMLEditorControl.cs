/*
 * Defines the editor's document types (HTML or plain text) and its three view modes.
 */
using System.Windows.Forms;
using System.ComponentModel;

using Common;


namespace Mailer
{
	public enum HtmlEditorDocumentType
	{
		Html = 1010, PlainText = 2020
	}

	public enum HtmlEditorMode
	{
		Editor = 0, Source = 1, Preview = 2
	}

	
}
