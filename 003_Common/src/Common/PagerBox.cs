/*
 * Tracks a current page number for a caller that loads data page by page, offering Previous and
 * Next buttons and raising PageClick after each move. Init must be called first to set page 1 and
 * the button states. The PageClick handler then reads CurrentPage, and IsNext to learn the
 * direction of the move. CalculatePagesCount sets the page count that disables Next on the last
 * page, and it hides the control when there is one page or fewer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Common
{
	public class PagerBox : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// 0 until Init sets it to 1.
		/// </summary>
		private int currentPage = 0;
		/// <summary>
		/// True after Init or Next, and false after Previous.
		/// </summary>
		private bool isNext = false;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton btnPrevious;
		private DevExpress.XtraEditors.SimpleButton btnNext;

		public event EventHandler PageClick;

		#region [ Pagination Properties ]

		private int pageSize = 10;
		public int PageSize
		{
			get	{ return this.pageSize; }
			set	
			{ 
				this.pageSize = value;
			}
		}

		private int pagesCount = 1;
		public int PagesCount
		{
			get	{ return this.pagesCount; }
			set	{ this.pagesCount = value; }
		}

		#endregion

		public PagerBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init()
		{
			currentPage = 1;
			isNext = true;
			this.btnNext.Enabled = true;
			this.btnPrevious.Enabled = false;
		}

		public int CurrentPage
		{
			get { return currentPage; }
		}

		public bool IsNext
		{
			get { return isNext; }
			set { isNext = value; }
		}

		public void CalculatePagesCount(int recordsCount)
		{
			// Rounds up: with a page size of 10, 25 records give (25 + 9) / 10 = 3 pages.
			pagesCount = (recordsCount + this.pageSize - 1) / this.pageSize;

			// With zero records pagesCount is 0 and the control is hidden.
			this.Visible = pagesCount > 1;
		}

		private void btnPrevious_Click(object sender, System.EventArgs e)
		{
			currentPage--;
			isNext = false;

			// Page 1 is the lower bound, so Previous is disabled there; Next is enabled again
			// because a later page now exists.
			if (currentPage == 1)
			{
				this.btnPrevious.Enabled = false;
			}
			this.btnNext.Enabled = true;

			// The buttons are updated before PageClick is raised, so the handler sees the new page
			// and the new button states.
			if (PageClick != null)
			{
				PageClick(this, new EventArgs());
			}
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			currentPage++;
			isNext = true;

			// Reaching the last page disables Next.
			if (currentPage == pagesCount)
			{
				this.btnNext.Enabled = false;
			}
			this.btnPrevious.Enabled = true;

			if (PageClick != null)
			{
				PageClick(this, new EventArgs());
			}
		}

		/// <summary>
		/// Disables both buttons but keeps currentPage; Init restores the buttons and page 1.
		/// </summary>
		public void Unbind()
		{
			this.btnNext.Enabled = false;
			this.btnPrevious.Enabled = false;
		}

		#region Component Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnPrevious = new DevExpress.XtraEditors.SimpleButton();
			this.btnNext = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// btnPrevious
			// 
			this.btnPrevious.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnPrevious.Enabled = false;
			this.btnPrevious.Location = new System.Drawing.Point(173, 3);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.Size = new System.Drawing.Size(75, 23);
			this.btnPrevious.TabIndex = 0;
			this.btnPrevious.Text = "Previous";
			this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);

			// 
			// btnNext
			// 
			this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnNext.Location = new System.Drawing.Point(256, 3);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(75, 23);
			this.btnNext.TabIndex = 0;
			this.btnNext.Text = "Next";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);

			// 
			// PagerBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnPrevious);
			this.Name = "PagerBox";
			this.Size = new System.Drawing.Size(335, 30);
			this.ResumeLayout(false);
		
		}
		#endregion
	}
}
