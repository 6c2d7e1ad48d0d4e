/*
 * Plain data holder for an editor document: HTML or text, charset, base URL, two file-name lists
 * and flags.
 */
namespace Common
{
	public class HtmlEditorDocument
	{
		public bool IsHtml;
		public string Html;
		
		public string Charset = "windows-1252";
		public string BaseUrl;

		public string Text;
		
		public System.Collections.ArrayList NewFilesNameList = new System.Collections.ArrayList();
		public System.Collections.ArrayList SourceFilesNameList = new System.Collections.ArrayList();
		
		public bool SourceWasChanged;
		public bool LoadResources;
	}
}
