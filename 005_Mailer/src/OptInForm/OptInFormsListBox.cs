/*
 * Shows the saved opt-in forms in a grid and lets the user add, edit, remove and generate them
 * from a ribbon, with the focused form's contact list shown in emailListBox below. The DataTable
 * dt mirrors m.Settings.OptInList, and RowIndex tracks the grid's focused row handle. Each handler
 * reads the current form through RowIndex, changes the settings list and saves it, then patches dt
 * to match. Focus changes drive BindEmailList and UnbindEmailList, which also switch the ribbon
 * buttons on and off.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.IO;

using ContactLists;

using Common;


using ADODB;


using Microsoft.Win32;



using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Views.Grid;

namespace Mailer.OptInForm
{
    public partial class OptInFormsListBox : UserControl
    {
        private System.Data.DataTable dt = new DataTable();
        /// <summary>
        /// Focused grid row handle, used directly as an index into dt.Rows; negative when no row is
        /// focused.
        /// </summary>
        int RowIndex = 0;
        string form_name = String.Empty;
        string list_name = String.Empty;

        public OptInFormsListBox()
        {
            InitializeComponent();

            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("ListName", typeof(string));

            // Runs after InitializeComponent, so this overrides the LogVisible = true set by the
            // designer.
            emailListBox.richTextBoxLog.Visible = false;
        }


        public void Bind()
        {
            // Rebuilt from scratch on each call; if filling throws, the rows added so far stay.
            dt.Rows.Clear();

            try
            {
                for (int i = 0; i < m.Settings.OptInList.Count; i++)
                {
                    dt.Rows.Add(CreateRow(m.Settings.OptInList[i]));
                }
            }
            catch (Exception)
            {
            }

            gridControl.DataSource = dt;
            
            // With no forms nothing can be edited, so only Add stays enabled.
            if (dt.Rows.Count == 0)
            {
                SetButtonEnabled(false);
            }
        }

        object[] CreateRow(OptInItem item)
        {
            return new object[] { item.ID, item.Name, item.ListName };
        }

        void SetButtonEnabled(bool isEnabled)
        {
            // Starts at 1 because Items[0] is the ribbon's ExpandCollapseItem, per the AddRange
            // order in InitializeComponent.
            for (int i = 1; i < ribbonControl.Items.Count; i++)
            {
                ribbonControl.Items[i].Enabled = isEnabled;
            }
            // Add is re-enabled after the loop so a user can always create the first form.
            barButtonItemAdd.Enabled = true;       
        }
            
        private void barButtonItemAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            OptInFormsWizard dlg = new OptInFormsWizard();
            int count = dt.Rows.Count;
            // The wizard receives the ID of the last grid row, or 0 when the grid is empty; for
            // example, if the last row has ID 7, lastID is 7.
            dlg.lastID = (count == 0) ? 0 : Convert.ToInt32(dt.Rows[count - 1]["ID"]);

            dlg.Open(true, null);
            if (dlg.DialogResult == DialogResult.OK)
            {
                m.Settings.OptInList.Add(dlg.optInItem);
                m.Settings.Save();
                try
                {
                    dt.Rows.Add(CreateRow(dlg.optInItem));
                }
                catch (Exception)
                {
                }

                RowIndex = dt.Rows.Count - 1;
                // Focusing the new row raises FocusedRowChanged when the handle changes, which
                // binds its contact list.
                gridView.FocusedRowHandle = RowIndex;
            }
        }

        /// <summary>
        /// Relies on grid row handles equalling dt row indexes, which holds because sorting and
        /// filtering are switched off in the designer. The form is looked up in the settings by its
        /// Name.
        /// </summary>
        OptInItem GetOptInItem()
        {
            if (dt.Rows.Count > 0 && dt.Rows[RowIndex] != null)
            {
                form_name = Convert.ToString(dt.Rows[RowIndex]["Name"]);
                return m.Settings.OptInList[form_name];
            }
            return null;
        }

        private void barButtonItemEdit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            OptInItem item = GetOptInItem();
            if (item == null)
            {
                return;
            }

            OptInFormsWizard dlg = new OptInFormsWizard();
            dlg.Open(false, item);
            if (dlg.DialogResult == DialogResult.OK)
            {
                m.Settings.Save();
                try
                {
                    // Copies the item's fields back after the wizard closes, so edits made to the
                    // item appear in the grid.
                    dt.Rows[RowIndex]["Name"] = item.Name;
                    dt.Rows[RowIndex]["ListName"] = item.ListName;
                }
                catch (Exception)
                {
                }
                BindEmailList();
            }
        }

        void BindEmailList()
        {
            try
            {
                if (dt.Rows.Count > 0 && dt.Rows[RowIndex] != null)
                {
                    list_name = Convert.ToString(dt.Rows[RowIndex]["ListName"]);
                    if (m.Lists[list_name] != null)
                    {
                        // Binds only when the named list exists in m.Lists; otherwise the previous
                        // binding stays.
                        emailListBox.Bind(m.Lists[list_name].GetTable(), List.TableViewInfo, List.FieldMappings);
                    }
                }
                // Buttons are enabled even when no list was found for the row.
                SetButtonEnabled(true);                
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
            }
        }

        void UnbindEmailList()
        {
            list_name = String.Empty;
            SetButtonEnabled(false);
            emailListBox.Unbind();
        }

        private void barButtonItemRemove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            OptInItem item = GetOptInItem();
            if (item == null)
            {
                return;
            }

            DialogResult result = Dialogs.Confirm(std.AreYouSure);
            
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                m.Settings.OptInList.Remove(item);
                m.Settings.Save();

                // Removing a row may move the grid focus and run the focus handler, which updates
                // RowIndex. If RowIndex is unchanged, for example after removing row 1 of 3, the
                // next row now holds that handle with no event raised. The handler is then called
                // by hand to rebind the list.
                int row_handle = RowIndex;
                dt.Rows.RemoveAt(row_handle);

                if (row_handle == RowIndex)
                {
                    gridView_FocusedRowChanged(null, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(0, RowIndex));
                }
            }
        }

        private void barButtonItemUpdate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            m.TrackProxy.StartGetSubscribers();
            Dialogs.Information("Contact Lists have been updated!");
            BindEmailList();
        }

        private void gridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            RowIndex = e.FocusedRowHandle;
            // A negative handle means no row is focused, so the contact list is cleared and only
            // Add stays enabled.
            if (RowIndex >= 0)
            {
                BindEmailList();
            }
            else
            {
                UnbindEmailList();
            }
        }

        void OptInFormsListBoxNew_Resize(object sender, EventArgs e)
        {
        }


        private void barButtonItemGenerate_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            OptInItem item = GetOptInItem();
            if (item == null)
            {
                return;
            }

            // The HTML and WordPress popup items share this handler, so the clicked item selects
            // the output type.
            if (e.Item == barButtonItemGenerateHtml)
            {
                OptInGenerationDlg dlg = new OptInGenerationDlg();
                dlg.Open(item, OptInGenerationType.Html);
            }
            else if (e.Item == barButtonItemGenerateWordpress)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.FileName="opt-in.php";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string generated = OptinGeneration.Generate(item, OptInGenerationType.Wordpress);

                    FileInfo file = new FileInfo(dlg.FileName);
                    // CreateText creates the chosen file or overwrites an existing one.
                    using (StreamWriter writer = file.CreateText())
                    {
                        writer.Write(generated);
                    }
                    Dialogs.Information(Mailer.Properties.messages.Operation_is_completed);
                }
            }
        }


    }
}
