using System.Drawing;
using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// Older base of the wizards, over a WinForms TabControl: each tab page is a step, which
	/// TabsHelperOld shows in the panel by the page's text.
	/// </summary>
	public class WizardBaseOld : Form
	{
		private Panel panelTop;
		protected Label labelStep;
		protected Label labelDescription;
		protected Panel panel;
		protected TabControl tabControl;
		protected Panel panelButtons;
		protected Button buttonPrev;
		protected Button buttonNext;
		protected Button buttonCancel;

		protected TabsHelperOld tabsHelper;

		protected static string FinishText = Common.Properties.messages.Finish;

		/// <summary>
		/// Each wizard names the three actions its own way; the names of one action share its value.
		/// </summary>
		protected enum ActionType
		{
			Activate,
			Next,
			Back,
			Load = Activate,
			TryGotoNext = Next,
			Prev = Back,
			TryGotoPrev = Back
		}

		public WizardBaseOld()
		{
			panelTop = new Panel();
			labelStep = new Label();
			labelDescription = new Label();
			panel = new Panel();
			tabControl = new TabControl();
			panelButtons = new Panel();
			buttonPrev = new Button();
			buttonNext = new Button();
			buttonCancel = new Button();

			labelStep.Font = new Font(Font, FontStyle.Bold);
			labelStep.SetBounds(12, 8, 400, 16);
			labelDescription.SetBounds(24, 28, 400, 28);
			panelTop.BackColor = SystemColors.Window;
			panelTop.Height = 60;
			panelTop.Dock = DockStyle.Top;
			panelTop.Controls.AddRange(new Control[] { labelStep, labelDescription });

			tabControl.Dock = DockStyle.Fill;
			panel.Dock = DockStyle.Fill;
			panel.Controls.Add(tabControl);

			buttonPrev.Text = "< Back";
			buttonPrev.Click += delegate { Do(ActionType.Back); };
			buttonNext.Text = Common.Properties.messages.Next + " >";
			buttonNext.Click += delegate { Do(ActionType.Next); };
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			panelButtons.Height = 45;
			panelButtons.Dock = DockStyle.Bottom;
			panelButtons.Controls.AddRange(new Control[] { buttonPrev, buttonNext, buttonCancel });
			panelButtons.Layout += delegate
			{
				buttonCancel.SetBounds(panelButtons.Width - 87, 12, 75, 23);
				buttonNext.SetBounds(panelButtons.Width - 173, 12, 75, 23);
				buttonPrev.SetBounds(panelButtons.Width - 248, 12, 75, 23);
			};

			Controls.AddRange(new Control[] { panel, panelTop, panelButtons });
			CancelButton = buttonCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// The step's action; moving between steps is the override's (through Go).
		/// </summary>
		protected virtual void Do(ActionType actionType)
		{
		}

		/// <summary>
		/// Shows the step, then lets the override load it.
		/// </summary>
		protected void Go(string step)
		{
			tabsHelper.ShowTab(step);
			Do(ActionType.Activate);
		}
	}
}
