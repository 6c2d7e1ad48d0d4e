/*
 * Runs a modal, tab-based wizard that names a campaign, records a sender name and address, and
 * picks where a message's recipients come from. Open starts a fresh Campaign on the Name step,
 * while OpenForMessage attaches a new CampaignMessage to an existing campaign and starts on
 * Settings. Do, an override of WizardBase, handles Load, Prev and Next for whichever tab
 * tabsHelper reports as current: each branch moves with Go, stays put by returning, or finishes by
 * assigning message.RecipientsSource and setting DialogResult to OK. Sender details are saved to
 * the shared m.Settings, and the form cancels any close while that sender list is empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Windows.Forms;


using DevExpress.XtraTab;

using ADODB;
using Common;

namespace Mailer
{
	/// <summary>
	/// The campaign and message being built are public fields, so they can be read after ShowDialog
	/// returns.
	/// </summary>
	public class CampaignWizard:WizardBase
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList;

		private DevExpress.XtraTab.XtraTabPage xtraTabPageName;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageSettings;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageSource;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageFrom;
		private System.Windows.Forms.TextBox textBoxDesc;
		private System.Windows.Forms.TextBox textBoxCampaignName;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxMailFrom;
		private System.Windows.Forms.TextBox textBoxNameFrom;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButtonDataSource;
		private System.Windows.Forms.RadioButton radioButtonWAB;
		private System.Windows.Forms.RadioButton radioButtonOutlook;
		private System.Windows.Forms.RadioButton radioButtonImport;
		private System.Windows.Forms.RadioButton radioButtonList;
		private System.Windows.Forms.RadioButton radioButtonDatabase;
		private System.Windows.Forms.RadioButton radioButtonTextFile;
		private System.Windows.Forms.CheckBox checkBoxRunOnStart;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageImport;
		private ImportFromBox importFromBox;
		private System.Windows.Forms.TextBox textBoxCc;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxReply;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxFrom;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.RadioButton radioButtonLists;
		private System.Windows.Forms.Button buttonVideo;

		/// <summary>
		/// Replaced on each Next from the Source step; when Import is chosen, the Import step fills
		/// in this same object, so that step relies on Source having run first.
		/// </summary>
		private RecipientsSource recipientSource;

		public string ListName;
		public string Field;	
	
		public bool New;
		
		public Campaign campaign;
		public CampaignMessage message;

		public int State;

		public RecipientsSource RecipientSource = new RecipientsSource();

		/// <summary>
		/// True only when started through Open; decides whether Prev is enabled on the Source step.
		/// </summary>
		bool back;
		
		public CampaignWizard()
		{
			InitializeComponent();
			// Created after InitializeComponent because it needs the tab control and panel to
			// exist.
			this.tabsHelper = new TabsHelper(this, this.xtraTabControl, this.panel);

			// Only the Enterprise edition enables the contact-lists option and changes its text;
			// other editions keep the state loaded from resources.
			if (m.Registration.VersionType == Common.Edition.Enterprise) {
				radioButtonLists.Enabled = true;
				radioButtonLists.Text = "Use Contact Lists";
			}
		}

		
		public DialogResult Open(ContactLists.Lists lists)
		{
			this.campaign = new Campaign();
			this.message = new CampaignMessage();
			this.message.Campaign = campaign;
			this.message.Message.MimeFormatted = true;
			// When this differs from the designer default of true, the assignment raises
			// CheckedChanged, which writes the same value back and saves settings.
			checkBoxRunOnStart.Checked = m.Settings.ShowWizardWhenStartApp;

			// Built after message.Campaign is set because it reads the campaign's TrackID along
			// with the message's own.
			message.TrackLinkCalls = new TrackLinkCalls(message.Campaign.TrackID, message.TrackID);


			back = true;
			this.Go("Name");
			return this.ShowDialog(m.MainForm);
		}

		/// <summary>
		/// Reuses the given campaign instead of creating one and starts at Settings, so the
		/// campaign name and description are not asked for again.
		/// </summary>
		public DialogResult OpenForMessage(Campaign campaign, ContactLists.Lists lists)
		{
			this.campaign = campaign;
			this.message = new CampaignMessage();
			this.message.Campaign = campaign;
			this.message.Message.MimeFormatted = true;
			message.TrackLinkCalls = new TrackLinkCalls(message.Campaign.TrackID, message.TrackID);
			this.Text = "Message Wizard";
			// With back false, Prev stays disabled on the Source step.
			back = false;

			this.Go("Settings");
			
			return this.ShowDialog(m.MainForm);
		}
		
		

		protected override void Do(ActionType actionType)
		{
			// Each branch matches a tab name as passed to Go; returning early from a case keeps
			// the wizard on the current step.
			if (tabsHelper.curTabName == "Name") 	{
				switch(actionType) {
					case ActionType.Load:
						this.labelStep.Text = Mailer.Properties.messages.Campaign_name;
						this.labelDescription.Text = Mailer.Properties.messages.Enter_campaign_name_and_description ;
						this.buttonPrev.Enabled = false;
						this.buttonNext.Text = NextText;
						this.textBoxCampaignName.Text = this.campaign.Name;
						this.textBoxDesc.Text = this.campaign.Description;
						this.textBoxCampaignName.Select();
						break;	
					case ActionType.Next:
						// Only an empty name is rejected; a name of three spaces has Length 3 and
						// passes.
						if (this.textBoxCampaignName.Text.Length == 0) {
							Dialogs.ThreadSafeWarning(this, Mailer.Properties.messages.Campaign_name_cannot_be_empty_);
							return;
						} else {
							this.campaign.Name = this.textBoxCampaignName.Text;
							this.campaign.Description = this.textBoxDesc.Text;
						}
						
						this.Go("Settings");
						
						break;			
				}			
			} else if (tabsHelper.curTabName == "Settings") {
				switch(actionType) {
					case ActionType.Load:
						this.labelStep.Text = Mailer.Properties.messages.Your_name_and_email;
						this.labelDescription.Text = Mailer.Properties.messages.Specify_your_name_and_email__which_will_appear_in_the__From__field_of_the_outgoing_message;
						this.buttonPrev.Enabled = false;
								
						// Once any sender is saved, loading Settings forwards straight to Source.
						// For example, with one saved sender, Next on Name lands on Source.
						if (m.Settings.FromList.Count > 0) {
							this.Go("Source");
							return;
						}
						break;		
					case ActionType.Prev:						
						this.Go("Name");
						break;
					case ActionType.Next:
						// Validate has already shown a warning for the first bad field, so this
						// only stops.
						if (Validate() == false) return;
						
						
						// A failure while adding or saving is reported, but the wizard still moves
						// on to Source. If Add succeeded before Save failed, the in-memory list
						// holds the new sender, which satisfies the close check.
						try {
							m.Settings.FromList.Add(new FromItem(textBoxNameFrom.Text, textBoxMailFrom.Text, "", true));
							m.Settings.SMTPSettings.MailFROM = textBoxMailFrom.Text;
							m.Settings.Save();
						} catch (Exception ex) {
							ExMgr.Alert(ex);
						}
						
						this.Go("Source");
						
						break;					

				}
				
			} else if (tabsHelper.curTabName == "Source") {
				switch(actionType) {
					case ActionType.Load:
						this.labelStep.Text = Mailer.Properties.messages.Data_source;
						this.labelDescription.Text = Mailer.Properties.messages.Select_data_source_or_Import_Contact_List ;
						
						if (back) this.buttonPrev.Enabled = true;
						else buttonPrev.Enabled = false;
						break;		
					case ActionType.Prev:						
						this.Go("Settings");
						break;
																
					case ActionType.Next:					
						// A new object on every Next keeps an earlier choice from carrying over.
						// Any picker that does not return OK leaves the wizard on this step.
						recipientSource = new RecipientsSource();

						if (this.radioButtonTextFile.Checked ) {
							OpenFileDialog dlg = new OpenFileDialog();
							dlg.Filter = std.TextFilesFilterExt;
							
							// If the file dialog is cancelled the wizard stays on this step.
							if (dlg.ShowDialog(m.MainForm) == DialogResult.OK){
								recipientSource.Type = RecipientsSourceType.TextFile;
								recipientSource.Name = dlg.FileName;								
							} else {
								return;
							}
	
							
						} else 	if (this.radioButtonDatabase.Checked) {
							// The database, list, data-source, address-book and Outlook branches
							// adopt the RecipientSource the shared recipients wizard holds after
							// its own dialog returned OK.
							if (m.RecipientsWizard.SelectQuery() != DialogResult.OK) {
								return;
							}
	
							recipientSource = m.RecipientsWizard.RecipientSource;
						
						} else 	if (this.radioButtonList.Checked) {
							if (m.RecipientsWizard.SelectList() != DialogResult.OK) {
								return;
							}
							
							recipientSource = m.RecipientsWizard.RecipientSource;
							
						} else if (this.radioButtonDataSource.Checked) {
							if (m.RecipientsWizard.SelectDataSource() != DialogResult.OK) {
								return;
							}
							
							recipientSource = m.RecipientsWizard.RecipientSource;
						} else if (this.radioButtonWAB.Checked) {
							if (m.RecipientsWizard.SelectWindowsAddressBook() != DialogResult.OK) {
								return;
							}
							
							recipientSource = m.RecipientsWizard.RecipientSource;

						}else if (this.radioButtonOutlook.Checked) {
							if (m.RecipientsWizard.SelectOutlookContacts() != DialogResult.OK) {
								return;
							}
							
							recipientSource = m.RecipientsWizard.RecipientSource;
						} else if (this.radioButtonImport.Checked) {
							
							// Import does not finish here; the Import step completes the
							// recipientSource created above.
							this.Go("Import");
							
							return;
						} 

						message.RecipientsSource = recipientSource;

						// Setting DialogResult on a form shown with ShowDialog closes it, and that
						// close still passes through CampaignWizard_Closing.
						this.DialogResult = DialogResult.OK;
						
						break;		
				}			
			} else if (tabsHelper.curTabName == "From") {
				// The From step only navigates; its text boxes are not read or written in this
				// class.
				switch(actionType) {
					case ActionType.Load:
						this.labelStep.Text = Mailer.Properties.messages.From;
						this.labelDescription.Text = "";
						break;		
					case ActionType.Prev:						
						this.Go("Recipients");
						break;
																
					case ActionType.Next:
						this.Go("Message");
											
						break;		
				}
			}  else if (tabsHelper.curTabName == "Import") {
				switch(actionType) {
					case ActionType.Load:
						this.labelStep.Text = Mailer.Properties.messages.Data_source;
						this.labelDescription.Text = Mailer.Properties.messages.Select_Data_Source_from_which_you_want_to_import_your_Contact_List;
						this.buttonPrev.Enabled = true;
						break;		
					case ActionType.Prev:						
						this.Go("Source");
						break;
					case ActionType.Next:

						// Each importer ends the same way: after it runs, the source becomes a
						// contact list named by m.listManager.SelectedListName. Cancel in any
						// importer keeps the wizard on this step.
						try {
							
							if (importFromBox.radioButtonImportTextFile.Checked) {
								
								DialogResult dr = m.listManager.ImportFromTextFile();
								
								if (dr == DialogResult.Cancel) return;

								recipientSource.Type = RecipientsSourceType.List;
								recipientSource.Name = m.listManager.SelectedListName;
								
								
							}  else if (importFromBox.radioButtonImportExcel.Checked) {
								
								DialogResult dr = m.listManager.ImportExcel();
								
								if (dr == DialogResult.Cancel) return;

								recipientSource.Type = RecipientsSourceType.List;
								recipientSource.Name = m.listManager.SelectedListName;
								
							}  else if (importFromBox.radioButtonImportDatabase.Checked) {
								DialogResult dr = m.listManager.ImportDB();
								
								if (dr == DialogResult.Cancel) return;
								
								recipientSource.Type = RecipientsSourceType.List;
								recipientSource.Name = m.listManager.SelectedListName;
								
							} else if (importFromBox.radioButtonOutlook.Checked) {

								// Outlook has its own COM handler, so automation errors get an
								// Outlook-specific box instead of the generic import failure
								// below. A message containing "restart Outlook." is replaced with
								// fixed text asking the user to restart the program.
								try {
									DialogResult dr = m.listManager.ImportOutlook();
									if (dr == DialogResult.Cancel) return;
								} catch(System.Runtime.InteropServices.COMException ex) {
									if (ex.Message.IndexOf("restart Outlook.") != -1) {
										MessageBox.Show(this, "The Microsoft Outlook interface has returned an unknown error. If the problem persists, restart the program.", "MS Outlook Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
									} else {
										MessageBox.Show(this, "Microsoft Outlook returned an error: " + ex.Message, "MS Outlook Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
									}
									return;
								}
									
								
								recipientSource.Type = RecipientsSourceType.List;
								recipientSource.Name = m.listManager.SelectedListName;

								
							} else if (importFromBox.radioButtonWAB.Checked) {

								DialogResult dr = m.listManager.ImportWAB();
								
								if (dr == DialogResult.Cancel) return;

								recipientSource.Type = RecipientsSourceType.List;
								recipientSource.Name = m.listManager.SelectedListName;
							} 
						

						} catch(Exception ex) {
							// Any other import exception is reported, and the wizard stays on
							// Import.
							ExMgr.Error("Import failed", ex);
							return;
						}

						// Finishes the same way as the Source step, closing the dialog with OK.
						this.message.RecipientsSource = recipientSource;
	
						this.DialogResult = DialogResult.OK;

						break;		
				}			
			}
		}

		

		


		/// <summary>
		/// Disposes the designer container, which owns the image list, before the base form cleans
		/// up.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CampaignWizard));
			this.buttonVideo = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.xtraTabPageName = new DevExpress.XtraTab.XtraTabPage();
			this.textBoxDesc = new System.Windows.Forms.TextBox();
			this.textBoxCampaignName = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.xtraTabPageSettings = new DevExpress.XtraTab.XtraTabPage();
			this.textBoxMailFrom = new System.Windows.Forms.TextBox();
			this.textBoxNameFrom = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.xtraTabPageSource = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButtonDataSource = new System.Windows.Forms.RadioButton();
			this.radioButtonWAB = new System.Windows.Forms.RadioButton();
			this.radioButtonOutlook = new System.Windows.Forms.RadioButton();
			this.radioButtonImport = new System.Windows.Forms.RadioButton();
			this.radioButtonLists = new System.Windows.Forms.RadioButton();
			this.radioButtonList = new System.Windows.Forms.RadioButton();
			this.radioButtonDatabase = new System.Windows.Forms.RadioButton();
			this.radioButtonTextFile = new System.Windows.Forms.RadioButton();
			this.checkBoxRunOnStart = new System.Windows.Forms.CheckBox();
			this.xtraTabPageFrom = new DevExpress.XtraTab.XtraTabPage();
			this.textBoxCc = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxReply = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxFrom = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.xtraTabPageImport = new DevExpress.XtraTab.XtraTabPage();
			this.importFromBox = new Mailer.ImportFromBox();
			this.panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
			this.xtraTabControl.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.xtraTabPageName.SuspendLayout();
			this.xtraTabPageSettings.SuspendLayout();
			this.xtraTabPageSource.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.xtraTabPageFrom.SuspendLayout();
			this.xtraTabPageImport.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelStep
			// 
			resources.ApplyResources(this.labelStep, "labelStep");
			// 
			// panel
			// 
			resources.ApplyResources(this.panel, "panel");
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			// 
			// buttonNext
			// 
			resources.ApplyResources(this.buttonNext, "buttonNext");
			// 
			// buttonPrev
			// 
			resources.ApplyResources(this.buttonPrev, "buttonPrev");
			// 
			// xtraTabControl
			// 
			resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
			this.xtraTabControl.SelectedTabPage = this.xtraTabPageName;
			this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageName,
            this.xtraTabPageSettings,
            this.xtraTabPageSource,
            this.xtraTabPageFrom,
            this.xtraTabPageImport});
			// 
			// panelButtons
			// 
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Controls.Add(this.buttonVideo);
			this.panelButtons.Controls.SetChildIndex(this.buttonNext, 0);
			this.panelButtons.Controls.SetChildIndex(this.buttonPrev, 0);
			this.panelButtons.Controls.SetChildIndex(this.buttonCancel, 0);
			this.panelButtons.Controls.SetChildIndex(this.buttonVideo, 0);
			// 
			// buttonVideo
			// 
			resources.ApplyResources(this.buttonVideo, "buttonVideo");
			this.buttonVideo.ImageList = this.imageList;
			this.buttonVideo.Name = "buttonVideo";
			this.buttonVideo.Click += new System.EventHandler(this.buttonVideo_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			// 
			// xtraTabPageName
			// 
			resources.ApplyResources(this.xtraTabPageName, "xtraTabPageName");
			this.xtraTabPageName.Controls.Add(this.textBoxDesc);
			this.xtraTabPageName.Controls.Add(this.textBoxCampaignName);
			this.xtraTabPageName.Controls.Add(this.label4);
			this.xtraTabPageName.Controls.Add(this.label2);
			this.xtraTabPageName.Name = "xtraTabPageName";
			// 
			// textBoxDesc
			// 
			resources.ApplyResources(this.textBoxDesc, "textBoxDesc");
			this.textBoxDesc.Name = "textBoxDesc";
			// 
			// textBoxCampaignName
			// 
			resources.ApplyResources(this.textBoxCampaignName, "textBoxCampaignName");
			this.textBoxCampaignName.Name = "textBoxCampaignName";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// xtraTabPageSettings
			// 
			resources.ApplyResources(this.xtraTabPageSettings, "xtraTabPageSettings");
			this.xtraTabPageSettings.Controls.Add(this.textBoxMailFrom);
			this.xtraTabPageSettings.Controls.Add(this.textBoxNameFrom);
			this.xtraTabPageSettings.Controls.Add(this.label6);
			this.xtraTabPageSettings.Controls.Add(this.label8);
			this.xtraTabPageSettings.Name = "xtraTabPageSettings";
			// 
			// textBoxMailFrom
			// 
			resources.ApplyResources(this.textBoxMailFrom, "textBoxMailFrom");
			this.textBoxMailFrom.Name = "textBoxMailFrom";
			// 
			// textBoxNameFrom
			// 
			resources.ApplyResources(this.textBoxNameFrom, "textBoxNameFrom");
			this.textBoxNameFrom.Name = "textBoxNameFrom";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// xtraTabPageSource
			// 
			resources.ApplyResources(this.xtraTabPageSource, "xtraTabPageSource");
			this.xtraTabPageSource.Controls.Add(this.groupBox1);
			this.xtraTabPageSource.Controls.Add(this.checkBoxRunOnStart);
			this.xtraTabPageSource.Name = "xtraTabPageSource";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.radioButtonDataSource);
			this.groupBox1.Controls.Add(this.radioButtonWAB);
			this.groupBox1.Controls.Add(this.radioButtonOutlook);
			this.groupBox1.Controls.Add(this.radioButtonImport);
			this.groupBox1.Controls.Add(this.radioButtonLists);
			this.groupBox1.Controls.Add(this.radioButtonList);
			this.groupBox1.Controls.Add(this.radioButtonDatabase);
			this.groupBox1.Controls.Add(this.radioButtonTextFile);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// radioButtonDataSource
			// 
			resources.ApplyResources(this.radioButtonDataSource, "radioButtonDataSource");
			this.radioButtonDataSource.Name = "radioButtonDataSource";
			// 
			// radioButtonWAB
			// 
			resources.ApplyResources(this.radioButtonWAB, "radioButtonWAB");
			this.radioButtonWAB.Name = "radioButtonWAB";
			// 
			// radioButtonOutlook
			// 
			resources.ApplyResources(this.radioButtonOutlook, "radioButtonOutlook");
			this.radioButtonOutlook.Name = "radioButtonOutlook";
			// 
			// radioButtonImport
			// 
			resources.ApplyResources(this.radioButtonImport, "radioButtonImport");
			this.radioButtonImport.Name = "radioButtonImport";
			// 
			// radioButtonLists
			// 
			resources.ApplyResources(this.radioButtonLists, "radioButtonLists");
			this.radioButtonLists.Name = "radioButtonLists";
			// 
			// radioButtonList
			// 
			resources.ApplyResources(this.radioButtonList, "radioButtonList");
			this.radioButtonList.Checked = true;
			this.radioButtonList.Name = "radioButtonList";
			this.radioButtonList.TabStop = true;
			// 
			// radioButtonDatabase
			// 
			resources.ApplyResources(this.radioButtonDatabase, "radioButtonDatabase");
			this.radioButtonDatabase.Name = "radioButtonDatabase";
			// 
			// radioButtonTextFile
			// 
			resources.ApplyResources(this.radioButtonTextFile, "radioButtonTextFile");
			this.radioButtonTextFile.Name = "radioButtonTextFile";
			// 
			// checkBoxRunOnStart
			// 
			resources.ApplyResources(this.checkBoxRunOnStart, "checkBoxRunOnStart");
			this.checkBoxRunOnStart.Checked = true;
			this.checkBoxRunOnStart.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxRunOnStart.Name = "checkBoxRunOnStart";
			this.checkBoxRunOnStart.CheckedChanged += new System.EventHandler(this.OnStartcheckBox_CheckedChanged);
			// 
			// xtraTabPageFrom
			// 
			resources.ApplyResources(this.xtraTabPageFrom, "xtraTabPageFrom");
			this.xtraTabPageFrom.Controls.Add(this.textBoxCc);
			this.xtraTabPageFrom.Controls.Add(this.label1);
			this.xtraTabPageFrom.Controls.Add(this.textBoxReply);
			this.xtraTabPageFrom.Controls.Add(this.label3);
			this.xtraTabPageFrom.Controls.Add(this.textBoxFrom);
			this.xtraTabPageFrom.Controls.Add(this.label7);
			this.xtraTabPageFrom.Name = "xtraTabPageFrom";
			// 
			// textBoxCc
			// 
			resources.ApplyResources(this.textBoxCc, "textBoxCc");
			this.textBoxCc.Name = "textBoxCc";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// textBoxReply
			// 
			resources.ApplyResources(this.textBoxReply, "textBoxReply");
			this.textBoxReply.Name = "textBoxReply";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// textBoxFrom
			// 
			resources.ApplyResources(this.textBoxFrom, "textBoxFrom");
			this.textBoxFrom.Name = "textBoxFrom";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// xtraTabPageImport
			// 
			resources.ApplyResources(this.xtraTabPageImport, "xtraTabPageImport");
			this.xtraTabPageImport.Controls.Add(this.importFromBox);
			this.xtraTabPageImport.Name = "xtraTabPageImport";
			// 
			// importFromBox
			// 
			resources.ApplyResources(this.importFromBox, "importFromBox");
			this.importFromBox.Name = "importFromBox";
			// 
			// CampaignWizard
			// 
			resources.ApplyResources(this, "$this");
			this.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("CampaignWizard.Appearance.Font")));
			this.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("CampaignWizard.Appearance.GradientMode")));
			this.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("CampaignWizard.Appearance.Image")));
			this.Appearance.Options.UseFont = true;
			this.Name = "CampaignWizard";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CampaignWizard_Closing);
			this.panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
			this.xtraTabControl.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.xtraTabPageName.ResumeLayout(false);
			this.xtraTabPageName.PerformLayout();
			this.xtraTabPageSettings.ResumeLayout(false);
			this.xtraTabPageSettings.PerformLayout();
			this.xtraTabPageSource.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.xtraTabPageFrom.ResumeLayout(false);
			this.xtraTabPageFrom.PerformLayout();
			this.xtraTabPageImport.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		

		/// <summary>
		/// Saves on every toggle, including the assignment made in Open, so the choice persists
		/// even if the wizard is later cancelled.
		/// </summary>
		private void OnStartcheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			m.Settings.ShowWizardWhenStartApp = this.checkBoxRunOnStart.Checked;
			m.Settings.Save();
		}

		private void buttonVideo_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Blocks any close of the form, whether cancel or finish, until at least one sender exists
		/// in FromList.
		/// </summary>
		private void CampaignWizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (IsMailFromSaved() == false) {
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Checks the Settings fields in order: the name, then whether an address is present, then
		/// the address syntax through EmailTools.IsEmail. It warns only on the first failure; a
		/// filled name with the address "abc" fails just the syntax check.
		/// </summary>
		private bool Validate() {
			if (this.textBoxNameFrom.Text.Length == 0) {
				Dialogs.ThreadSafeWarning(this, Mailer.Properties.messages.Domain_name_field_can_t_be_empty);
				return false;

			} else if (this.textBoxMailFrom.Text.Length == 0) {
				Dialogs.ThreadSafeWarning(this, Mailer.Properties.messages.Domain_email_field_can_t_be_empty);
				return false;
			
			} else if (EmailTools.IsEmail(this.textBoxMailFrom.Text) == false) {
				Dialogs.ThreadSafeWarning(this, Mailer.Properties.messages.The_e_mail_address_contains_invalid_syntax);
				return false;
			
			} 

			return true;
		}

		/// <summary>
		/// Warns the user and reports false when no sender has been saved, which makes the Closing
		/// handler keep the form open.
		/// </summary>
		private bool IsMailFromSaved() {
			if (m.Settings.FromList.Count == 0) {
				Dialogs.ThreadSafeWarning(this, Mailer.Properties.messages.First__specify_email_and_name);	
				return false;
			} 
		
			return true;
		}
	}

	
}
