using System;
using System.IO;
using System.Windows.Forms;
using Common;
using ContactLists;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

namespace VerifierPro
{
	/// <summary>
	/// VerifierPro's main window: the contact lists, the database sources and the domain rules, a
	/// page each. The Start, Stop, Clear results and Monitor buttons of the lists and of the
	/// sources run a Conveyer over the list or source in view; the Verify menu verifies a text
	/// file and picks which addresses a run checks.
	/// </summary>
	public class MainForm : Form
	{
		public ContactListsBox contactListsBox = new ContactListsBox();
		public DBSourcesBoxOld dbSourceBox = new DBSourcesBoxOld();
		public DomainRulesBox domainRulesBox = new DomainRulesBox();
		public BarStaticItem barStaticItemStatus = new BarStaticItem();
		public CheckType CheckType;
		public Conveyer conveyer;
		private ToolStripMenuItem menuVerify = new ToolStripMenuItem( "Verify" );

		public MainForm()
		{
			Text = "VerifierPro";
			ClientSize = new System.Drawing.Size( 900, 600 );
			TabControl tabControl = new TabControl();
			tabControl.Dock = DockStyle.Fill;
			foreach( Control box in new Control[]{ contactListsBox, dbSourceBox, domainRulesBox } )
			{
				TabPage page = new TabPage( box == contactListsBox ? "Contact lists" : box == dbSourceBox ? "Database sources" : "Domain rules" );
				box.Dock = DockStyle.Fill;
				page.Controls.Add( box );
				tabControl.TabPages.Add( page );
			}
			RibbonStatusBar statusBar = new RibbonStatusBar();
			statusBar.ItemLinks.Add( barStaticItemStatus );
			barStaticItemStatus.Caption = m.Registration.RegistartionText;
			menuVerify.DropDownItems.Add( "Text file...", null, delegate { VerifyTextFile( Dialogs.SelectFile( std.TextFilesFilterExt ) ); } );
			menuVerify.DropDownItems.Add( new ToolStripSeparator() );
			foreach( CheckType checkType in Enum.GetValues( typeof( CheckType ) ) )
				menuVerify.DropDownItems.Add( new ToolStripMenuItem( checkType.ToString(), null, menuCheckType_Click ) { Tag = checkType, Checked = checkType == CheckType } );
			MenuStrip menu = new MenuStrip();
			menu.Items.Add( menuVerify );
			menu.Items.Add( new ToolStripMenuItem( "Help", null, new ToolStripMenuItem( "About", null, delegate { using( AboutDlg dlg = new AboutDlg() ) dlg.ShowDialog( this ); } ) ) );
			Controls.Add( tabControl );
			Controls.Add( statusBar );
			Controls.Add( menu );
			MainMenuStrip = menu;

			// All these buttons share one handler, which tells them apart by e.Item.
			foreach( BarItem item in new BarItem[]{ contactListsBox.barButtonItemStart, contactListsBox.barButtonItemStop, contactListsBox.barButtonItemClearResults,
				contactListsBox.barButtonItemMonitor, contactListsBox.barButtonItemRegister, dbSourceBox.barButtonItemStart, dbSourceBox.barButtonItemStop,
				dbSourceBox.barButtonItemClearResults, dbSourceBox.barButtonItemMonitor } )
				item.ItemClick += new ItemClickEventHandler( barButtonItem_Click );
			StaticLists.Lists.ContactListsBox = contactListsBox;
			contactListsBox.Bind( StaticLists.Lists );
			dbSourceBox.Bind( Databases.Deserialize( Path.Combine( m.Folder, "Databases.bin" ) ), DBSources.Deserialize( Path.Combine( m.Folder, "DBSources.bin" ) ) );
			domainRulesBox.Bind( m.DomainRules );
		}

		private void menuCheckType_Click( object sender, EventArgs e )
		{
			CheckType = (CheckType)( (ToolStripItem)sender ).Tag;
			// Only the check-type items carry a Tag, so the text file item and the separator are
			// skipped.
			foreach( ToolStripItem item in menuVerify.DropDownItems )
				if( item.Tag != null )
					( (ToolStripMenuItem)item ).Checked = item == sender;
		}

		private void barButtonItem_Click( object sender, ItemClickEventArgs e )
		{
			RecipientsSource source = new RecipientsSource();
			// Only the DB Start and Clear results buttons need the DB source. Stop and Monitor act
			// on the current conveyer, whichever box they are on.
			bool db = e.Item == dbSourceBox.barButtonItemStart || e.Item == dbSourceBox.barButtonItemClearResults;
			source.Type = db ? RecipientsSourceType.DBSource : RecipientsSourceType.List;
			source.List = contactListsBox.contactListBox.List;
			source.DBSource = dbSourceBox.DBSource;
			// Start and Clear results do nothing unless a list or source is in view.
			bool chosen = db ? source.DBSource != null : source.List != null;
			if( chosen && ( e.Item == contactListsBox.barButtonItemStart || e.Item == dbSourceBox.barButtonItemStart ) )
				Start( source );
			else if( e.Item == contactListsBox.barButtonItemStop || e.Item == dbSourceBox.barButtonItemStop )
				conveyer.Stop();
			else if( chosen && ( e.Item == contactListsBox.barButtonItemClearResults || e.Item == dbSourceBox.barButtonItemClearResults ) )
			{
				source.ClearResults();
				RefreshView( source );
			}
			else if( e.Item == contactListsBox.barButtonItemMonitor || e.Item == dbSourceBox.barButtonItemMonitor )
				Dialogs.Information( Progress() );
			else if( e.Item == contactListsBox.barButtonItemRegister )
				m.Register();
		}

		public void VerifyTextFile( string fileName )
		{
			// A null file name starts nothing.
			if( fileName == null )
				return;
			RecipientsSource source = new RecipientsSource();
			source.Type = RecipientsSourceType.TextSource;
			source.TextSource = new TextSource();
			source.TextSource.FileName = fileName;
			Start( source );
		}

		/// <summary>
		/// Specified asks which results to verify again, from the statistics of the list or source.
		/// </summary>
		private void Start( RecipientsSource source )
		{
			// Each run gets a new Conveyer, and Stop, Monitor and Finished then refer to it.
			conveyer = new Conveyer();
			conveyer.source = source;
			conveyer.CheckType = CheckType;
			// A text file has no statistics, so Specified asks nothing there.
			if( CheckType == CheckType.Specified && source.Type != RecipientsSourceType.TextSource )
			{
				using( EmailStatisticsDlg dlg = new EmailStatisticsDlg() )
				{
					if( source.Type == RecipientsSourceType.List )
						dlg.OpenList( source.List );
					else
						dlg.OpenDB( source.DBSource );
					// Cancelling drops the run, though the field already holds the new, unstarted
					// conveyer.
					if( dlg.DialogResult != DialogResult.OK )
						return;
					conveyer.states = dlg.states;
				}
			}
			// A failed connection check drops the run before any button changes.
			if( !conveyer.CheckConnection() )
				return;
			// Hooked, and the buttons switched, before Start, so a quick finish is still reported
			// and re-enables them.
			conveyer.Finished = new VoidDelegate( Finished );
			SetRunning( true );
			barStaticItemStatus.Caption = "Verifying " + source.Name;
			conveyer.Start();
		}

		private void Finished()
		{
			SetRunning( false );
			barStaticItemStatus.Caption = Progress();
			RefreshView( conveyer.source );
		}

		private void SetRunning( bool running )
		{
			// The DB box switches its own buttons; the list box's buttons are set below.
			if( running )
				dbSourceBox.Start();
			else
				dbSourceBox.Stop();
			contactListsBox.barButtonItemStart.Enabled = contactListsBox.barButtonItemClearResults.Enabled = !running;
			contactListsBox.barButtonItemStop.Enabled = contactListsBox.barButtonItemMonitor.Enabled = running;
			// Neither the check type nor the text file can change during a run.
			menuVerify.Enabled = !running;
		}

		private void RefreshView( RecipientsSource source )
		{
			// A text file has no view to refresh.
			if( source.Type == RecipientsSourceType.List )
				contactListsBox.Refresh();
			else if( source.Type == RecipientsSourceType.DBSource )
				dbSourceBox.Refresh();
		}

		private string Progress()
		{
			// For example "Clients: 10 of 40 verified, 8 good, 2 bad".
			return string.Format( "{0}: {1} of {2} verified, {3} good, {4} bad", conveyer.source.Name, conveyer.SendMgr.CountProcessed,
				conveyer.SendMgr.CountTotal, conveyer.SendMgr.CountOK, conveyer.SendMgr.CountFailed );
		}
	}
}
