namespace Mailer.Bounced {
	using System.Data;
	using ADODB;
	using Common;
	using ContactLists;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Threading;
	using System.Windows.Forms;

	using Common.Data;
	using DevExpress.XtraEditors;

	public class BounceWizard : WizardBase {
		private IContainer components = null;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageAction;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageTypes;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageList;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageImportFormat;
		private DevExpress.XtraEditors.RadioGroup radioGroupAction;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.TextEdit textEditListName;
		private DevExpress.XtraEditors.CheckEdit checkEditHard;
		private DevExpress.XtraEditors.CheckEdit checkEditUnknown;
		private DevExpress.XtraEditors.CheckEdit checkEditGeneric;
		private DevExpress.XtraEditors.CheckEdit checkEditTemporary;
		private DevExpress.XtraEditors.CheckEdit checkEditSoft;
		private DevExpress.XtraEditors.CheckEdit checkEditBlocked;
		private DevExpress.XtraEditors.CheckEdit checkEditAutoreply;
		private MappingBox mappingBox;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageProgress;
		private ProgressBox progressBox;
		private GroupControl groupControl;
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent() {
			this.xtraTabPageAction = new DevExpress.XtraTab.XtraTabPage();
			this.radioGroupAction = new DevExpress.XtraEditors.RadioGroup();
			this.xtraTabPageTypes = new DevExpress.XtraTab.XtraTabPage();
			this.groupControl = new DevExpress.XtraEditors.GroupControl();
			this.checkEditAutoreply = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditUnknown = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditHard = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditTemporary = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditBlocked = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditSoft = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditGeneric = new DevExpress.XtraEditors.CheckEdit();
			this.xtraTabPageList = new DevExpress.XtraTab.XtraTabPage();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.textEditListName = new DevExpress.XtraEditors.TextEdit();
			this.xtraTabPageImportFormat = new DevExpress.XtraTab.XtraTabPage();
			this.mappingBox = new Common.MappingBox();
			this.xtraTabPageProgress = new DevExpress.XtraTab.XtraTabPage();
			this.progressBox = new ContactLists.ProgressBox();
			this.panel.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.xtraTabControl ) ).BeginInit();
			this.xtraTabControl.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.xtraTabPageAction.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.radioGroupAction.Properties ) ).BeginInit();
			this.xtraTabPageTypes.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.groupControl ) ).BeginInit();
			this.groupControl.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditAutoreply.Properties ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditUnknown.Properties ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditHard.Properties ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditTemporary.Properties ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditBlocked.Properties ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditSoft.Properties ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditGeneric.Properties ) ).BeginInit();
			this.xtraTabPageList.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.textEditListName.Properties ) ).BeginInit();
			this.xtraTabPageImportFormat.SuspendLayout();
			this.xtraTabPageProgress.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Size = new System.Drawing.Size( 379, 172 );
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point( 292, 13 );
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point( 208, 13 );
			// 
			// buttonPrev
			// 
			this.buttonPrev.Location = new System.Drawing.Point( 130, 13 );
			// 
			// xtraTabControl
			// 
			this.xtraTabControl.SelectedTabPage = this.xtraTabPageAction;
			this.xtraTabControl.Size = new System.Drawing.Size( 379, 172 );
			this.xtraTabControl.TabPages.AddRange( new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageAction,
            this.xtraTabPageList,
            this.xtraTabPageImportFormat,
            this.xtraTabPageTypes,
            this.xtraTabPageProgress} );
			// 
			// panelButtons
			// 
			this.panelButtons.Location = new System.Drawing.Point( 0, 230 );
			this.panelButtons.Size = new System.Drawing.Size( 379, 48 );
			// 
			// xtraTabPageAction
			// 
			this.xtraTabPageAction.Controls.Add( this.radioGroupAction );
			this.xtraTabPageAction.Name = "xtraTabPageAction";
			this.xtraTabPageAction.Size = new System.Drawing.Size( 373, 146 );
			this.xtraTabPageAction.Text = "Action";
			// 
			// radioGroupAction
			// 
			this.radioGroupAction.Location = new System.Drawing.Point( 11, 14 );
			this.radioGroupAction.Name = "radioGroupAction";
			this.radioGroupAction.Properties.Items.AddRange( new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Delete"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Unsubscribe"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Export"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Add to list")} );
			this.radioGroupAction.Size = new System.Drawing.Size( 299, 117 );
			this.radioGroupAction.TabIndex = 0;
			// 
			// xtraTabPageTypes
			// 
			this.xtraTabPageTypes.Controls.Add( this.groupControl );
			this.xtraTabPageTypes.Name = "xtraTabPageTypes";
			this.xtraTabPageTypes.Size = new System.Drawing.Size( 373, 146 );
			this.xtraTabPageTypes.Text = "Types";
			// 
			// groupControl
			// 
			this.groupControl.Controls.Add( this.checkEditAutoreply );
			this.groupControl.Controls.Add( this.checkEditUnknown );
			this.groupControl.Controls.Add( this.checkEditHard );
			this.groupControl.Controls.Add( this.checkEditTemporary );
			this.groupControl.Controls.Add( this.checkEditBlocked );
			this.groupControl.Controls.Add( this.checkEditSoft );
			this.groupControl.Controls.Add( this.checkEditGeneric );
			this.groupControl.Location = new System.Drawing.Point( 11, 12 );
			this.groupControl.Name = "groupControl";
			this.groupControl.Size = new System.Drawing.Size( 346, 125 );
			this.groupControl.TabIndex = 1;
			this.groupControl.Text = "Types";
			// 
			// checkEditAutoreply
			// 
			this.checkEditAutoreply.Location = new System.Drawing.Point( 9, 25 );
			this.checkEditAutoreply.Name = "checkEditAutoreply";
			this.checkEditAutoreply.Properties.Caption = "Auto Reply";
			this.checkEditAutoreply.Size = new System.Drawing.Size( 75, 19 );
			this.checkEditAutoreply.TabIndex = 0;
			// 
			// checkEditUnknown
			// 
			this.checkEditUnknown.Location = new System.Drawing.Point( 102, 71 );
			this.checkEditUnknown.Name = "checkEditUnknown";
			this.checkEditUnknown.Properties.Caption = "Unknown";
			this.checkEditUnknown.Size = new System.Drawing.Size( 75, 19 );
			this.checkEditUnknown.TabIndex = 0;
			// 
			// checkEditHard
			// 
			this.checkEditHard.EditValue = true;
			this.checkEditHard.Location = new System.Drawing.Point( 9, 93 );
			this.checkEditHard.Name = "checkEditHard";
			this.checkEditHard.Properties.Caption = "Hard";
			this.checkEditHard.Size = new System.Drawing.Size( 75, 19 );
			this.checkEditHard.TabIndex = 0;
			// 
			// checkEditTemporary
			// 
			this.checkEditTemporary.Location = new System.Drawing.Point( 102, 49 );
			this.checkEditTemporary.Name = "checkEditTemporary";
			this.checkEditTemporary.Properties.Caption = "Temporary";
			this.checkEditTemporary.Size = new System.Drawing.Size( 75, 19 );
			this.checkEditTemporary.TabIndex = 0;
			// 
			// checkEditBlocked
			// 
			this.checkEditBlocked.Location = new System.Drawing.Point( 9, 49 );
			this.checkEditBlocked.Name = "checkEditBlocked";
			this.checkEditBlocked.Properties.Caption = "Blocked";
			this.checkEditBlocked.Size = new System.Drawing.Size( 75, 19 );
			this.checkEditBlocked.TabIndex = 0;
			// 
			// checkEditSoft
			// 
			this.checkEditSoft.Location = new System.Drawing.Point( 102, 27 );
			this.checkEditSoft.Name = "checkEditSoft";
			this.checkEditSoft.Properties.Caption = "Soft";
			this.checkEditSoft.Size = new System.Drawing.Size( 75, 19 );
			this.checkEditSoft.TabIndex = 0;
			// 
			// checkEditGeneric
			// 
			this.checkEditGeneric.Location = new System.Drawing.Point( 9, 71 );
			this.checkEditGeneric.Name = "checkEditGeneric";
			this.checkEditGeneric.Properties.Caption = "Generic";
			this.checkEditGeneric.Size = new System.Drawing.Size( 75, 19 );
			this.checkEditGeneric.TabIndex = 0;
			// 
			// xtraTabPageList
			// 
			this.xtraTabPageList.Controls.Add( this.labelControl1 );
			this.xtraTabPageList.Controls.Add( this.textEditListName );
			this.xtraTabPageList.Name = "xtraTabPageList";
			this.xtraTabPageList.Size = new System.Drawing.Size( 373, 146 );
			this.xtraTabPageList.Text = "List";
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point( 19, 19 );
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size( 54, 13 );
			this.labelControl1.TabIndex = 6;
			this.labelControl1.Text = "New name:";
			// 
			// textEditListName
			// 
			this.textEditListName.Location = new System.Drawing.Point( 74, 16 );
			this.textEditListName.Name = "textEditListName";
			this.textEditListName.Size = new System.Drawing.Size( 261, 20 );
			this.textEditListName.TabIndex = 5;
			// 
			// xtraTabPageImportFormat
			// 
			this.xtraTabPageImportFormat.Controls.Add( this.mappingBox );
			this.xtraTabPageImportFormat.Name = "xtraTabPageImportFormat";
			this.xtraTabPageImportFormat.Size = new System.Drawing.Size( 373, 146 );
			this.xtraTabPageImportFormat.Text = "ImportFormat";
			// 
			// mappingBox
			// 
			this.mappingBox.AutoScroll = true;
			this.mappingBox.Location = new System.Drawing.Point( 11, 10 );
			this.mappingBox.Name = "mappingBox";
			this.mappingBox.Size = new System.Drawing.Size( 331, 119 );
			this.mappingBox.TabIndex = 89;
			// 
			// xtraTabPageProgress
			// 
			this.xtraTabPageProgress.Controls.Add( this.progressBox );
			this.xtraTabPageProgress.Name = "xtraTabPageProgress";
			this.xtraTabPageProgress.Size = new System.Drawing.Size( 373, 146 );
			this.xtraTabPageProgress.Text = "Progress";
			// 
			// progressBox
			// 
			this.progressBox.Font = new System.Drawing.Font( "Tahoma", 8.25F );
			this.progressBox.Location = new System.Drawing.Point( 25, 38 );
			this.progressBox.Maximum = 100;
			this.progressBox.MaximumTS = 100;
			this.progressBox.Name = "progressBox";
			this.progressBox.Size = new System.Drawing.Size( 331, 63 );
			this.progressBox.StatusTS = "Progress";
			this.progressBox.TabIndex = 5;
			this.progressBox.Value = 0;
			this.progressBox.ValueTS = 0;
			// 
			// BounceWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 379, 278 );
			this.Name = "BounceWizard";
			this.Text = "Bounce Wizard";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.BounceWizard_FormClosed );
			this.panel.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.xtraTabControl ) ).EndInit();
			this.xtraTabControl.ResumeLayout( false );
			this.panelButtons.ResumeLayout( false );
			this.xtraTabPageAction.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.radioGroupAction.Properties ) ).EndInit();
			this.xtraTabPageTypes.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.groupControl ) ).EndInit();
			this.groupControl.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditAutoreply.Properties ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditUnknown.Properties ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditHard.Properties ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditTemporary.Properties ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditBlocked.Properties ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditSoft.Properties ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.checkEditGeneric.Properties ) ).EndInit();
			this.xtraTabPageList.ResumeLayout( false );
			this.xtraTabPageList.PerformLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.textEditListName.Properties ) ).EndInit();
			this.xtraTabPageImportFormat.ResumeLayout( false );
			this.xtraTabPageProgress.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		private List<string> listTypes = new List<string>();
		private DataTable dtSource = null;
		public BounceWizard() {
			InitializeComponent();
			tabsHelper = new TabsHelper( this, this.xtraTabControl, this.panel );
		}

		private BouncedAction bouncedAction;
		private ContactLists.List resultList = null;
		private FieldMappings fieldMappings;
		private string fileName = "";
		private Thread thread;
		public bool execute = false;
		public DialogResult Open( DataTable _dtSource ) {
			dtSource = _dtSource;
			Go( "Action" );
			return ShowDialog( m.MainForm );
		}
		protected override void Do( ActionType actionType ) {
			try {
				switch( tabsHelper.curTabName ) {
					case "Action":
						switch( actionType ) {
							case ActionType.Start:
								labelStep.Text = "Select an action";
								labelDescription.Text = "What do you want to do with your bounced emails";
								buttonPrev.Enabled = false;
								break;
							case ActionType.Next:
								if( radioGroupAction.SelectedIndex == 0 )
									bouncedAction = BouncedAction.Delete;
								else if( radioGroupAction.SelectedIndex == 1 )
									bouncedAction = BouncedAction.Unsubscribe;
								else if( radioGroupAction.SelectedIndex == 2 ) {
									bouncedAction = BouncedAction.Export;
									if( !SelectFile() ) {
										return;
									}
								} else {
									bouncedAction = BouncedAction.AddToNewlist;
									Go( "List" );
									break;
								}
								Go( "Types" );
								break;
							default:
								break;
						}
						break;
					case "List":
						switch( actionType ) {
							case ActionType.Start:
								labelStep.Text = ContactLists.ToBox.WizardStepName;
								labelDescription.Text = ContactLists.ToBox.WizardStepDescription;
								buttonPrev.Enabled = false;
								break;
							case ActionType.Next:
								if( textEditListName.Text.Length == 0 ) {
									Dialogs.ThreadSafeWarning( ( IWin32Window )this, "Please enter list name." );
									return;
								}
								resultList = new ContactLists.List( textEditListName.Text, "" );
								m.Lists.Add( resultList );
								Go( "ImportFormat" );
                                break;
							case ActionType.Prev:
								Go( "Action" );
								break;
							default:
								break;
						}
						break;
					case "ImportFormat":
						switch( actionType ) {
							case ActionType.Start:
								labelStep.Text = "Select fields";
								labelDescription.Text = "Please specify fields containing Email, Name and other data of the recipients";
								buttonPrev.Enabled = true;
								fieldMappings = GetBouncedFields();
								ArrayList fieldsIgnored = new ArrayList();
								fieldsIgnored.Add( "Email" );
								fieldsIgnored.Add( "StatusName" );
								fieldsIgnored.Add( "StatusDescription" );
								string[] fieldNamesIgnored = ( string[] )fieldsIgnored.ToArray( typeof( string ) );
								mappingBox.Open( fieldMappings, new List<string>( fieldNamesIgnored ) );
								break;
							case ActionType.Next:
								if( fieldMappings["Email"].TableField.Length == 0 ) {
									Dialogs.ThreadSafeError( ( IWin32Window )this, "Not selected email column" );
									return;
								}
								Go( "Types" );
                                break;
							case ActionType.Prev:
								Go( "List" );
								break;
							default:
								break;
						}
						break;
					case "Types":
						switch( actionType ) {
							case ActionType.Start:
								labelStep.Text = "Select the type";
								labelDescription.Text = "What bounced type of email do you want to delete / unsubscribe from list or export to text file";
								buttonPrev.Enabled = true;
                                break;
							case ActionType.Next:
								listTypes.Clear();
								foreach( Control c in groupControl.Controls ) {
									Type t = c.GetType();
									if( t == typeof( DevExpress.XtraEditors.CheckEdit ) && ( ( CheckEdit )c ).Checked ) {
										listTypes.Add( ( ( CheckEdit )c ).Text );
									}
								}
								if( listTypes.Count == 0 ) {
									Dialogs.ThreadSafeWarning( ( IWin32Window )this, "Please, select one type at least!" );
									return;
								}
								if( bouncedAction == BouncedAction.Delete || bouncedAction == BouncedAction.Unsubscribe ) {
									DialogResult conf = Dialogs.Confirm( string.Format( "Are you sure you want to {0} bounced emails from Lists?", bouncedAction == BouncedAction.Delete ? "delete" : "unsubscribe" ) );
									if( conf == DialogResult.Cancel ) {
										DialogResult = DialogResult.OK;
										Close();
										return;
									}
								}
								Go( "Progress" );
                                break;
							case ActionType.Prev:
								Go( "Action" );
								break;
							default:
								break;
						}
						break;
					case "Progress":
						switch( actionType ) {
							case ActionType.Start:
								labelStep.Text = "";
								labelDescription.Text = "";
								buttonPrev.Enabled = true;
								buttonNext.Text = FinishText;
								buttonNext.Enabled = false;
								buttonPrev.Enabled = false;
								execute = true;
                                thread = new Thread( new ThreadStart( ProcessBounced ) );
                                thread.CurrentCulture = ContactLists.StaticLists.cultureInfo;
								thread.CurrentUICulture = ContactLists.StaticLists.cultureInfo;
								thread.IsBackground = true;
								thread.Start();
                                break;
							case ActionType.Next:
								if( bouncedAction != BouncedAction.Export )
									m.Lists.ContactListsBox.Bind( m.Lists );
								DialogResult = DialogResult.OK;
								Close();
								break;
							default:
								break;
						}
						break;
				}
			} catch( Exception ex ) {
				ExMgr.Error( ex );
			}
		}
		private bool SelectFile() {
			try {
				SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Text files (*.txt, *.csv, *.lst)|*.txt;*.lst;*.csv";
				if( saveFileDialog.ShowDialog() == DialogResult.OK ) {
					fileName = saveFileDialog.FileName;
					return true;
				} else return false;
			} catch( Exception ) {
				return false;
			}
		}
		private void ProcessBounced() {
			progressBox.StatusTS = "Processing...";
			progressBox.MaximumTS = dtSource.Rows.Count;
			progressBox.ValueTS = 0;
			if( bouncedAction == BouncedAction.AddToNewlist ) {
				ImportBouncedEmails();
            } else if( bouncedAction == BouncedAction.Delete ) {
				DeleteBouncedEmails();
            } else if( bouncedAction == BouncedAction.Unsubscribe ) {
				UnsubscribeBouncedEmails();
            } else if( bouncedAction == BouncedAction.Export ) {
				ExportEmails( fileName );
			}
			progressBox.ValueTS = dtSource.Rows.Count;
			Invoke( new VoidDelegate( EnableButtonNext ) );
			progressBox.StatusTS = "Operation is completed";
			Tools.GarbageCollect();
		}

		private void ExportEmails( string _fileName ) {
			string SQLStr = "";
			try {
			using( StreamWriter sw = new StreamWriter( _fileName, false ) ) {
				SQLStr = "Subject,Email,Type,Category";
				sw.WriteLine( SQLStr );
				for( int i = 0; i < dtSource.Rows.Count; i++ ) {
					foreach( string type in listTypes ) {
						if( dtSource.Rows[i]["Type"].ToString() == type ) {
							SQLStr = "";
							SQLStr += CsvField( dtSource.Rows[i]["Subject"].ToString() ) + ",";
							SQLStr += CsvField( dtSource.Rows[i]["Email"].ToString() ) + ",";
							SQLStr += CsvField( dtSource.Rows[i]["Type"].ToString() ) + ",";
							SQLStr += CsvField( dtSource.Rows[i]["Category"].ToString() );
							sw.WriteLine( SQLStr );
							progressBox.ValueTS++;
						}
					}
				}
			}
			} catch( Exception ex ) {
				ExMgr.Error( ex );
			}
		}
		private static string CsvField( string value ) {
			if( value.IndexOfAny( new char[] { ',', '"', '\r', '\n' } ) >= 0 )
				return "\"" + value.Replace( "\"", "\"\"" ) + "\"";
			return value;
		}
		public FieldMappings GetBouncedFields() {
			FieldMappings result = new FieldMappings();
			result.Add( new FieldMapping( "Email", true ) );
			result.Add( new FieldMapping( "Type", true ) );
			result.Add( new FieldMapping( "Category", true ) );
			return result;
		}
		private void UnsubscribeBouncedEmails() {
			try {
				string SQLStr = "";
				for( int i = 0; i < dtSource.Rows.Count; i++ ) {
					foreach( string type in listTypes ) {
						if( dtSource.Rows[i]["Type"].ToString() == type ) {
							SQLStr = string.Format( "UPDATE Addresses SET SubscriptionStatus = {0} WHERE Email = '{1}'", false, dtSource.Rows[i]["Email"].ToString().Replace( "'", "''" ) );
							DBTools.Execute( ( Connection )ContactLists.Lists.cn, SQLStr );
							progressBox.ValueTS++;
						}
					}
				}
			} catch( Exception ) { }
		}
		private void DeleteBouncedEmails() {
			try {
				string SQLStr = "";
				for( int i = 0; i < dtSource.Rows.Count; i++ ) {
					foreach( string type in listTypes ) {
						if( dtSource.Rows[i]["Type"].ToString() == type ) {
							SQLStr = string.Format( "Delete From Addresses Where Email='{0}'", dtSource.Rows[i]["Email"].ToString().Replace( "'", "''" ) );
							DBTools.Execute( ( Connection )ContactLists.Lists.cn, SQLStr );
							progressBox.ValueTS++;
						}
					}
				}
			} catch( Exception ) { }
		}
		private void ImportBouncedEmails() {
			int recordCount = 0;
			try {
				foreach( DataRow dr in dtSource.Rows ) {
					foreach( string type in listTypes ) {
						if( dr["Type"].ToString() == type ) {
							try {
								Recipient r = new Recipient();
								try {
									for( int i = 0; i < fieldMappings.Count; i++ ) {
										FieldMapping fm = fieldMappings[i];
										if( fm.TableField.Length != 0 ) {
											r.Fields[fm.TableField].Value = Convert.ToString( dr[fm.Name] );
										}
									}
								} catch( Exception ) { }
								resultList.ThreadSafeAdd( r );
								recordCount++;
								progressBox.ValueTS = recordCount;
							} catch( ThreadAbortException ) {
							} catch( Exception ex ) {
								ExMgr.Alert( ex );
							}
						}
					}
				}
			} catch( Exception ex ) {
				ExMgr.Error( ex );
			}
		}
		private void EnableButtonNext() {
			buttonNext.Enabled = true;
		}
		private void CloseThread() {
			try {
				if( execute && thread != null ) {
					thread.Abort();
					execute = false;
				}
			} catch( Exception ex ) {
				ExMgr.Alert( ex );
			}
		}
		private void BounceWizard_FormClosed( object sender, FormClosedEventArgs e ) {
			CloseThread();
		}
	}
}
