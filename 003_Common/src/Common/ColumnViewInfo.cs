/*
 * Holds the display settings of one table column (name, caption, visibility and width) and can
 * copy itself field by field.
 */
using System;

namespace Common
{
	[Serializable]
	public class ColumnViewInfo
	{
		public ColumnViewInfo(string name)
		{
			Name = name;
			Caption = name;
		}

		public ColumnViewInfo(string name, bool visible)
		{
			Name = name;
			Caption = name;
			Visible = visible;
		}

		public ColumnViewInfo(string name, string caption, bool visible)
		{
			Name = name;
			Caption = caption;
			Visible = visible;
		}

        /// <summary>
        /// Unlike the other constructors, this one sets only Width, so Caption stays empty and
        /// Visible stays false.
        /// </summary>
        public ColumnViewInfo(string name, int width)
        {
            Name = name;
            Width = width;
        }

		private ColumnViewInfo()
		{
			
		}

		/// <summary>
		/// Builds the copy through the private parameterless constructor, then overwrites every
		/// field default with this instance's values.
		/// </summary>
		public ColumnViewInfo Clone()
		{
			ColumnViewInfo columnViewInfoNew = new ColumnViewInfo();

			columnViewInfoNew.Name = String.Copy(Name);
			columnViewInfoNew.Caption = String.Copy(Caption);
			columnViewInfoNew.Visible = Visible;
			columnViewInfoNew.Width = Width;

			return columnViewInfoNew;
		}

		public bool Visible;
		public string Name = "";
		public string Caption = "";
		public int Width = 200;
	}
}
