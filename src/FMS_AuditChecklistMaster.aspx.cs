/*
 * Code-behind for a page that lists, filters, adds, edits and exports audit checklist master
 * records. On first load it fetches every record into a DataSet kept in ViewState, and that cached
 * set feeds the grid, search, paging, the edit form and the Excel export. Only saving or updating
 * goes back to the store, and each does a fresh fetch afterwards. The selected record's ID is also
 * kept in ViewState between clicking a row's edit link and pressing update. Two panels, cardInput
 * and cardList, are swapped so that only the form or only the list shows at a time.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CeaseFireLibrary;
using System.Net.Mail;


public partial class FMS_AuditChecklistMaster : System.Web.UI.Page
{
    /// <summary>
    /// ViewState keys for the cached record set and the ID of the record being edited.
    /// </summary>
    const string kMasterDataSet = "vsMasterDataSet";
    const string kMasterID = "vsMasterID";


    #region Local Variables

    /// <summary>
    /// Guid.Empty means no record is selected, and btnUpdate_Click refuses to update in that state.
    /// The getter rebuilds the Guid from its string form, so any value stored under this key must
    /// parse as a Guid.
    /// </summary>
    Guid vsMasterID
    {
        get
        {
            if (ViewState[kMasterID] != null)
                return new Guid(ViewState[kMasterID].ToString());
            else
                return Guid.Empty;
        }
        set
        {
            ViewState[kMasterID] = value;
        }
    }

    /// <summary>
    /// Keeps the whole result of GetAuditChecklistMaster across postbacks, so search, paging, edit
    /// and export all read it without going back to the store. Returns null before the first
    /// GetData call has stored anything.
    /// </summary>
    DataSet vsMasterDataSet
    {
        get
        {
            if (ViewState[kMasterDataSet] != null)
                return ViewState[kMasterDataSet] as DataSet;
            else
                return null;
        }
        set
        {
            ViewState[kMasterDataSet] = value;
        }
    }

    #endregion

    #region Local Methods

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A session without a company name is sent to the login page before any controls are
            // set up.
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // Runs on every request, because the Enter key target at the end of the form depends
            // on which of the save or update buttons is visible at the time.
            SetCtrlFocus();
            MessageBox.Visible = false;
            if (!Page.IsPostBack)
            {
                string menuname = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(menuname))
                {
                    lblheader.Text = menuname;
                }
                // GetData must run before FillGridView, because the grid is bound only from the
                // cached set.
                GetData();
                cardInput.Visible = false;
                cardList.Visible = true;
                FillGridView();
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                trActive.Visible = false;
                txtSearch.Focus();

            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtSearch.Focus();
        }
    }

    /// <summary>
    /// Errors are shown in the message box rather than thrown, so on failure the cached set keeps
    /// its previous value.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetAuditChecklistMaster();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }

    /// <summary>
    /// Binds either the full cached set or only the rows whose Audit Type starts with the search
    /// text. For example, the search text SAF keeps a row whose Audit Type is SAFETY and drops one
    /// that only contains SAF later on. With no data, or no match, the grid is bound to null and
    /// the export link is hidden.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // The search text is passed through EscapeLikeValue before it goes into the
                    // filter expression, and the trailing % turns the filter into a prefix match.
                    DataRow[] rows = vsMasterDataSet.Tables[0].Select("[Audit Type] like '" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (rows != null && rows.Length > 0)
                    {
                        grdMasterView.DataSource = rows.CopyToDataTable();
                        grdMasterView.DataBind();
                        lnkExport.Visible = true;
                    }
                    else
                    {
                        grdMasterView.DataSource = null;
                        grdMasterView.DataBind();
                        lnkExport.Visible = false;
                    }
                }
                else
                {
                    // With no DataMember set, a DataSet source binds its first table, the same
                    // table that the filter branch reads from.
                    grdMasterView.DataSource = vsMasterDataSet;
                    grdMasterView.DataBind();
                    lnkExport.Visible = true;
                }

            }
            else
            {
                grdMasterView.DataSource = null;
                grdMasterView.DataBind();
                lnkExport.Visible = false;
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }

    /// <summary>
    /// Chains the Enter key through the form: audit type, category, description, recurrence, and
    /// then whichever of save or update is visible. In the search box, Enter goes to the search
    /// button.
    /// </summary>
    private void SetCtrlFocus()
    {
        EnterKeyHelper.AddAttributesddlistToTxtBox(ddlAuditType, txtCategory);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtCategory, txtAuditActivityDescription);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtAuditActivityDescription, txtActivityRecurrence);
        if (htmlSave.Visible)
        {
            EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtActivityRecurrence, htmlSave);
        }
        else
        {
            EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtActivityRecurrence, htmlUpdate);
        }
        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }

    /// <summary>
    /// clear control
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        trActive.Visible = false;
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;
        ddlAuditType.SelectedIndex = 0;
        txtCategory.Text = string.Empty;
        txtActivityRecurrence.Text = string.Empty;
        txtAuditActivityDescription.Text = string.Empty;
        txtCategory.Text = string.Empty;
        ddlAuditType.Focus();
    }

    #endregion

    #region Button Event

    /// <summary>
    /// The checks run in order, and the first one that fails shows its message, focuses its field
    /// and stops. Category and recurrence are typed as text and turned into IDs by PKMaster;
    /// Guid.Empty from either lookup means the text did not resolve, and the record is not saved.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {

            if (string.IsNullOrEmpty(txtCategory.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please enter Category !");
                txtCategory.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtAuditActivityDescription.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please enter audit activity description !");
                txtAuditActivityDescription.Focus();
                return;
            }
            // The 500 limit is checked on the raw text, before it is trimmed and uppercased for
            // storage.
            if (txtAuditActivityDescription.Text.Length > 500)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 500 character allowed !");
                txtAuditActivityDescription.Focus();
                return;
            }

            Guid activityRecurrenceID = PKMaster.GetActivityRecurrenceID(txtActivityRecurrence.Text);
            if (activityRecurrenceID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Activity Recurrence !");
                txtActivityRecurrence.Focus();
                return;
            }

            Guid categoryID = PKMaster.GetCategoryID(txtCategory.Text);
            if (categoryID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Category !");
                txtCategory.Focus();
                return;
            }

            DataRow dataRow = TransactionManager.CreateDataRow("FMS_AuditChecklistMaster");
            // Each new record gets its own fresh Guid key and always starts active. The Active
            // checkbox only takes effect through update.
            dataRow["AuditChecklistMasterID"] = Guid.NewGuid();
            dataRow["AuditType"] = ddlAuditType.SelectedValue;
            dataRow["CategoryID"] = categoryID;
            dataRow["AuditDescription"] = txtAuditActivityDescription.Text.Trim().ToUpper();
            dataRow["ActivityRecurrenceID"] = activityRecurrenceID;
            dataRow["IsImageRequired"] = chkIsImageRequired.Checked;
            dataRow["IsVideoRequired"] = chkIsVideoRequired.Checked;
            dataRow["IsRemarksRequired"] = chkIsRemarksRequired.Checked;
            dataRow["IsActive"] = true;
            TransactionManager.Save(dataRow, "FMS_AuditChecklistMaster");
            MessageBox.Show(Message.MessageType.Information, "Record added successfully !");

            // Clears the form, resets the Enter key chain for add mode, then refetches so the new
            // record appears in the grid.
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            ddlAuditType.Focus();
        }
        catch (Exception Ex)
        {
            // Refreshes the grid after a failure. A failure of the refresh itself is swallowed, so
            // the message shown is the one from the original error.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception)
            {
            }
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            ddlAuditType.Focus();
        }
    }

    /// <summary>
    /// Validation mirrors btnSave_Click, but first requires a record selected through
    /// lnkUpdate_Click. The row to change is fetched from the store by its ID rather than taken
    /// from the cached set, and Active is written from the checkbox.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtAuditActivityDescription.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtAuditActivityDescription.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please enter audit activity description !");
                txtAuditActivityDescription.Focus();
                return;
            }
            if (txtAuditActivityDescription.Text.Length > 500)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 500 character allowed !");
                txtAuditActivityDescription.Focus();
                return;
            }

            Guid activityRecurrenceID = PKMaster.GetActivityRecurrenceID(txtActivityRecurrence.Text);
            if (activityRecurrenceID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Activity Recurrence !");
                txtActivityRecurrence.Focus();
                return;
            }

            Guid categoryID = PKMaster.GetCategoryID(txtCategory.Text);
            if (categoryID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Category !");
                txtCategory.Focus();
                return;
            }

            DataRow dataRow = InformationManager.GetDataRow("FMS_AuditChecklistMaster", "AuditChecklistMasterID", vsMasterID.ToString());

            dataRow["AuditType"] = ddlAuditType.SelectedValue;
            dataRow["CategoryID"] = categoryID;
            dataRow["AuditDescription"] = txtAuditActivityDescription.Text.Trim().ToUpper();
            dataRow["ActivityRecurrenceID"] = activityRecurrenceID;
            dataRow["IsImageRequired"] = chkIsImageRequired.Checked;
            dataRow["IsVideoRequired"] = chkIsVideoRequired.Checked;
            dataRow["IsRemarksRequired"] = chkIsRemarksRequired.Checked;
            dataRow["IsActive"] = chkIsActive.Checked;
            TransactionManager.Update(dataRow, "FMS_AuditChecklistMaster");
            MessageBox.Show(Message.MessageType.Information, "Record updated successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            ddlAuditType.Focus();
        }
    }

    /// <summary>
    /// Returns to the list panel in add mode and re-enables every input.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            ClearControl();
            cardInput.Visible = false;
            cardList.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            txtSearch.Focus();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            ddlAuditType.Focus();
        }
    }

    /// <summary>
    /// Only swaps the panels. The form stays in whatever mode ClearControl last left it, which is
    /// add mode.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            cardInput.Visible = true;
            cardList.Visible = false;
            ddlAuditType.Focus();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.ToString());
        }
    }

    /// <summary>
    /// The link's CommandArgument carries the record ID. It is stored before ViewRecord runs,
    /// because ViewRecord looks the record up by vsMasterID. htmlSave is hidden before
    /// SetCtrlFocus, so that Enter in the recurrence box targets the update button.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton btnLinkButton = sender as LinkButton;
            vsMasterID = GenericConversion.ConvertToGUID(btnLinkButton.CommandArgument);
            ViewRecord();
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            trActive.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = true;
            cardList.Visible = false;
            ddlAuditType.Focus();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.ToString());
        }
    }

    #endregion

    #region GridView Event

    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            // The command name is compared in uppercase, so any casing of these four commands
            // reaches this branch.
            if (e.CommandName.ToUpper() == "VIEW" || e.CommandName.ToUpper() == "DELETE" || e.CommandName.ToUpper() == "EDIT" || e.CommandName.ToUpper() == "UPDATE")
            {
                string id = ((LinkButton)e.CommandSource).Text;

            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtAuditActivityDescription.Focus();
        }
    }

    /// <summary>
    /// Handling this event keeps GridView from throwing when a row raises a Delete command.
    /// </summary>
    protected void grdMasterView_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
    }

    /// <summary>
    /// Rebinds from the cached set with the current search text still applied, so paging moves
    /// through the filtered rows.
    /// </summary>
    protected void grdMasterView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                grdMasterView.PageIndex = e.NewPageIndex;
                FillGridView();
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtAuditActivityDescription.Focus();
        }
    }

    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {

            // Hides the third column in both the header and the data rows, so the header stays
            // aligned with the data cells.
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
            {
                e.Row.Cells[2].Visible = false;
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtAuditActivityDescription.Focus();
        }
    }
    #endregion

    #region Method

    /// <summary>
    /// Fills the form from the cached set, matched on vsMasterID, with no round trip to the store.
    /// The cached set uses display column names such as Audit Type and Image Required. If no row
    /// matches, the form keeps its current values.
    /// </summary>
    private void ViewRecord()
    {
        try
        {
            DataRow[] foundrow = vsMasterDataSet.Tables[0].Select("[AuditChecklistMasterID]= '" + vsMasterID + "'");
            if (foundrow != null && foundrow.Length > 0)
            {
                // The audit type is selected only when the dropdown has an item with that value,
                // so an unknown type leaves the current selection as it is.
                if (ddlAuditType.Items.FindByValue(foundrow[0]["Audit Type"].ToString()) != null)
                {
                    ddlAuditType.SelectedIndex = ddlAuditType.Items.IndexOf(ddlAuditType.Items.FindByValue(foundrow[0]["Audit Type"].ToString().ToUpper()));
                }
                txtCategory.Text = foundrow[0]["Category"].ToString();
                txtAuditActivityDescription.Text = foundrow[0]["Audit Description"].ToString();
                txtActivityRecurrence.Text = foundrow[0]["Activity Recurrence"].ToString();
                // A flag column is checked only when its text is YES in any casing. For example,
                // Yes or yes checks the box, while No, an empty value or null leaves it unchecked.
                if (foundrow[0]["Image Required"].ToString().ToUpper() == "YES")
                {
                    chkIsImageRequired.Checked = true;
                }
                else
                {
                    chkIsImageRequired.Checked = false;
                }
                if (foundrow[0]["Remarks Required"].ToString().ToUpper() == "YES")
                {
                    chkIsRemarksRequired.Checked = true;
                }
                else
                {
                    chkIsRemarksRequired.Checked = false;
                }
                if (foundrow[0]["Video Required"].ToString().ToUpper() == "YES")
                {
                    chkIsVideoRequired.Checked = true;
                }
                else
                {
                    chkIsVideoRequired.Checked = false;
                }

                if (foundrow[0]["Active"].ToString().ToUpper() == "YES")
                {
                    chkIsActive.Checked = true;
                }
                else
                {
                    chkIsActive.Checked = false;
                }

                txtAuditActivityDescription.Focus();
                SetCtrlFocus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// Turns every input on the form on or off together. Both callers pass true.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        ddlAuditType.Enabled = flag;
        txtAuditActivityDescription.Enabled = flag;
        txtActivityRecurrence.Enabled = flag;
        chkIsActive.Enabled = flag;
        chkIsImageRequired.Enabled = flag;
        chkIsRemarksRequired.Enabled = flag;
        chkIsVideoRequired.Enabled = flag;
        txtCategory.Enabled = flag;


    }
    #endregion

    /// <summary>
    /// Exports the same rows the grid shows, with a serial number column added in front.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                // Clone copies the columns but no rows, so if no search result replaces it, the
                // export still has the right header.
                DataTable dataTable = vsMasterDataSet.Tables[0].Clone();
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Uses the same prefix filter as FillGridView, so the export holds what the
                    // grid shows. If nothing matches, dataTable stays the empty copy, so the sheet
                    // has the header only.
                    DataRow[] rows = vsMasterDataSet.Tables[0].Select("[Audit Type] like '" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (rows != null && rows.Length > 0)
                    {
                        dataTable = rows.CopyToDataTable();
                    }
                }
                else
                {
                    dataTable = vsMasterDataSet.Tables[0].Copy();
                }

                // SL# is inserted at position 0 and numbered from 1 in row order. For example,
                // three matching rows get 1, 2 and 3.
                dataTable.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    dataTable.Rows[i]["SL#"] = i + 1;
                }
                ExportToExcel.ConvertDtToExcel(dataTable, "AuditChecklist", "");
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }

    /// <summary>
    /// Filters the cached set again with the current search text, without refetching from the
    /// store.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }
}
