// Stand-in for SourceGrid2.DataModels.EditorTextBox (SourceGrid 2, not served here): the text editor
// of a cell; EnableEdit says whether the cell can be edited.
using System;

namespace SourceGrid2.DataModels
{
	public class EditorTextBox
	{
		public EditorTextBox(Type type) { }

		public bool EnableEdit { get; set; } = true;
	}
}
