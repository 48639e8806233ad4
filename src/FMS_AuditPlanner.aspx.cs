/*
 * Manages a table of planned visits, each linking one employee to one office for a start and end
 * date, with remarks and an active flag. The rows for the signed-in employee, office and
 * head-office flag are fetched once into ViewState. Searching by employee name, paging and Excel
 * export all read that cached copy. Add, edit and view modes share one form, and the mode is set
 * by the visibility of the Save and Update buttons and the Active row. Each change of mode is
 * followed by SetCtrlFocus so the Enter-key chain ends at the visible button. After a save, update
 * or delete, GetData must run before FillGridView so the grid shows the refreshed cache.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CeaseFireLibrary;
using System.Data.SqlClient;
 

public partial class FMS_AuditPlanner : System.Web.UI.Page
{
    #region Constants and Enums
    /// <summary>
    /// ViewState keys for the cached result set and the key of the record being viewed or edited.
    /// </summary>
    const string kMasterDataSet = "vsMasterDataSet";
    const string kMasterID = "vsMasterID";
    #endregion

    #region ViewState
    /// <summary>
    /// Key of the record loaded into the form; Guid.Empty means no record is selected, and Update
    /// refuses to run in that state.
    /// </summary>
    Guid vsMasterID
    {
        get
        {
            // The value is stored as a Guid and read back by parsing its string form, so a missing
            // entry yields Guid.Empty rather than an exception.
            return this.ViewState[kMasterID] == null ? Guid.Empty : new Guid(this.ViewState[kMasterID].ToString());
        }
        set
        {
            this.ViewState[kMasterID] = value;
        }

    }
    /// <summary>
    /// The whole result set travels with the page in ViewState, so searching, paging and export
    /// never re-query; only GetData replaces it.
    /// </summary>
    DataSet vsMasterDataSet
    {
        get
        {
            return this.ViewState[kMasterDataSet] == null ? null : this.ViewState[kMasterDataSet] as DataSet;
        }
        set
        {
            this.ViewState[kMasterDataSet] = value;
        }
    }

    #endregion

    #region Event
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Requests without a company name in the session are sent to the login page before any
            // data is touched.
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // Runs on every request because the Enter-key attributes depend on which button is
            // currently visible; on a postback that visibility comes from the previous response.
            SetCtrlFocus();
            // Hidden on each request so a message appears only in the response of the action that
            // raised it.
            MessageBox.Visible = false;
            if (!this.Page.IsPostBack)
            {
                string menuName = Helper.GetMenuName("FMS MANAGEMENT");
                // If no menu name is returned, the header keeps the text set in the markup.
                if (!string.IsNullOrEmpty(menuName))
                {
                    lblheader.Text = menuName;
                }
                // First load only: fill the cache, bind the grid and start in add mode with the
                // Active row hidden, since new records are always saved as active.
                GetData();
                FillGridView();
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                trActive.Visible = false;
                txtEmployeeName.Focus();
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }
    #endregion

    #region Method
    private void GetData()
    {
        try
        {
            // The list is scoped by the session's employee, office and head-office flag. On
            // failure the assignment never happens, so any previous cached set stays in place.
            vsMasterDataSet = InformationManager.GetAuditPlanner(SessionManager.EmployeeID, SessionManager.OfficeID,SessionManager.IsHeadOffice );
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }
    private void FillGridView()
    {
        try
        {
            // An empty or missing result binds null, which clears the grid and hides the export
            // link.
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Matches the search text anywhere in the employee name after escaping LIKE
                    // wildcards; for example "ali" becomes [Employee Name] like '%ali%'.
                    DataRow[] drSearchRow = vsMasterDataSet.Tables[0].Select("[Employee Name] like '%" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    // CopyToDataTable throws on an empty array, so it is only reached when at
                    // least one row matched; no match clears the grid instead.
                    if (drSearchRow != null && drSearchRow.Length > 0)
                    {
                        grdMasterView.DataSource = drSearchRow.CopyToDataTable();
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
                    // With no data member set, the grid binds to the first table of the DataSet.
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
    private void SetCtrlFocus()
    {
        //Use for enter key press to move next textbox
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtEmployeeName, txtBranchName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBranchName, txtVisitStartDate);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtVisitStartDate, txtVisitEndDate);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtVisitEndDate, txtRemarks);
        // In add mode Enter on remarks triggers Save. Otherwise it passes through the Active
        // checkbox to Update, and View mode also takes this path even though Update is hidden.
        if (htmlSave.Visible)
        {
            EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtRemarks, htmlSave);
        }
        else
        {
            EnterKeyHelper.AddAttributesTxtBoxToChkBox(txtRemarks, chkIsActive);
            EnterKeyHelper.AddAttributesChkBoxToHtmlButton(chkIsActive, htmlUpdate);
        }
        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }
    private void ClearControl()
    {
        // Returns the form to add mode and drops the selected key, so a later Update click reports
        // that no record is selected.
        htmlUpdate.Visible = false;
        trActive.Visible = false;
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;
        txtBranchName.Text = string.Empty;
        txtEmployeeName.Text = string.Empty;
        txtVisitStartDate.Text = string.Empty;
        txtVisitEndDate.Text = string.Empty;
        txtRemarks.Text = string.Empty;
        txtEmployeeName.Focus();
    }
    #endregion

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // The branch and employee boxes hold display text; Helper.GetCode extracts a code that
            // is resolved to a key, and Guid.Empty from either lookup rejects the input.
            Guid OfficeId = CeaseFireLibrary.PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            if (OfficeId == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Branch Name !");
                txtBranchName.Focus();
                return;
            }
            Guid EmployeeId = CeaseFireLibrary.PKMaster.GetEmployeeID(Helper.GetCode(txtEmployeeName.Text));
            if (EmployeeId == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Employee Name !");
                txtEmployeeName.Focus();
                return;
            }

            // Dates equal to DateTime.MinValue or DateTime.MaxValue are rejected as unusable, and
            // neither date may fall before today.
            DateTime dateVisitStartDate = GenericConversion.ConvertToDateTime(txtVisitStartDate.Text);
            DateTime dateVisitEndDate = GenericConversion.ConvertToDateTime(txtVisitEndDate.Text);
            if (dateVisitStartDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Visit Start Date !");
                txtVisitStartDate.Focus();
                return;
            }
            else if (dateVisitStartDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Visit Start Date !");
                txtVisitStartDate.Focus();
                return;
            }
            else if (dateVisitStartDate.Date < DateTime.Now.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Visit Start Date can not be less than current date !");
                txtVisitStartDate.Focus();
                return;
            }
            if (dateVisitEndDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Visit End Date !");
                txtVisitEndDate.Focus();
                return;
            }
            else if (dateVisitEndDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Visit End Date !");
                txtVisitEndDate.Focus();
                return;
            }
            else if (dateVisitEndDate.Date < DateTime.Now.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Visit End Date can not be less than current date !");
                txtVisitEndDate.Focus();
                return;
            }
            else if (dateVisitEndDate.Date < dateVisitStartDate.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Visit End Date can not be less than Visit Start Date !");
                txtVisitEndDate.Focus();
                return;
            }
           
            // The length limit applies to the untrimmed text, so 501 characters that include
            // trailing spaces are still rejected even though the trimmed value would fit.
            if (!string.IsNullOrEmpty(txtRemarks.Text) && txtRemarks.Text.Length > 500)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 500 character allowed !");
                txtRemarks.Focus();
                return;
            }
            // New rows get a fresh key and are always active; remarks are trimmed and upper-cased
            // before saving.
            DataRow Row = TransactionManager.CreateDataRow("FMS_AuditPlanner");
            Row["AuditPlannerID"] = Guid.NewGuid();
            Row["EmployeeID"] = EmployeeId;
            Row["OfficeID"] = OfficeId;
            Row["VisitStartDate"] = dateVisitStartDate;
            Row["VisitEndDate"] = dateVisitEndDate;
            Row["Remarks"] = txtRemarks.Text.Trim().ToUpper();
            Row["IsActive"] = true;
            TransactionManager.Save(Row, "FMS_AuditPlanner");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            //Clear
            ClearControl();
            // Re-run after ClearControl has made Save visible again, so Enter on remarks targets
            // Save.
            SetCtrlFocus();
            //Get all master data after insert
            GetData();
            FillGridView();
            txtEmployeeName.Focus();
        }
        catch (Exception Ex)
        {
            // Reloads the grid even after a failed save; errors from the reload are swallowed so
            // the original exception message is the one shown.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception)
            {

            }
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            // Update needs a record chosen through Edit; ClearControl and Cancel reset this key to
            // Guid.Empty.
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtBranchName.Focus();
                return;
            }
            Guid OfficeId = CeaseFireLibrary.PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            if (OfficeId == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Branch Name !");
                txtBranchName.Focus();
                return;
            }
            Guid EmployeeId = CeaseFireLibrary.PKMaster.GetEmployeeID(Helper.GetCode(txtEmployeeName.Text));
            if (EmployeeId == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Employee Name !");
                txtEmployeeName.Focus();
                return;
            }

            DateTime dateVisitStartDate = GenericConversion.ConvertToDateTime(txtVisitStartDate.Text);
            DateTime dateVisitEndDate = GenericConversion.ConvertToDateTime(txtVisitEndDate.Text);
            if (dateVisitStartDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Visit Start Date !");
                txtVisitStartDate.Focus();
                return;
            }
            else if (dateVisitStartDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Visit Start Date !");
                txtVisitStartDate.Focus();
                return;
            }
            else if (dateVisitStartDate.Date < DateTime.Now.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Visit Start Date can not be less than current date !");
                txtVisitStartDate.Focus();
                return;
            }
            if(dateVisitEndDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Visit End Date !");
                txtVisitEndDate.Focus();
                return;
            }
            else if (dateVisitEndDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Visit End Date !");
                txtVisitEndDate.Focus();
                return;
            }
            else if (dateVisitEndDate.Date < DateTime.Now.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Visit End Date can not be less than current date !");
                txtVisitEndDate.Focus();
                return;
            }
            else if (dateVisitEndDate.Date < dateVisitStartDate.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Visit End Date can not be less than Visit Start Date !");
                txtVisitEndDate.Focus();
                return;
            }

            if (!string.IsNullOrEmpty(txtRemarks.Text) && txtRemarks.Text.Length > 500)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 500 character allowed !");
                txtRemarks.Focus();
                return;
            }
            // Loads the stored row by key and overwrites every editable field. Unlike Save, the
            // active flag comes from the checkbox, and this catch does not reload the grid.
            DataRow Row = InformationManager.GetDataRow("FMS_AuditPlanner", "AuditPlannerID", vsMasterID.ToString());
            Row["EmployeeID"] = EmployeeId;
            Row["OfficeID"] = OfficeId;
            Row["VisitStartDate"] = dateVisitStartDate;
            Row["VisitEndDate"] = dateVisitEndDate;
            Row["Remarks"] = txtRemarks.Text.Trim().ToUpper();
            Row["IsActive"] = chkIsActive.Checked;
            TransactionManager.Update(Row, "FMS_AuditPlanner");
            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
            //Clear
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            txtEmployeeName.Focus();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtEmployeeName.Focus();
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            // Cancel also re-enables fields that View mode disabled.
            ClearControl();
            SetCtrlFocus();
            DisableEnable(true);
            txtEmployeeName.Focus();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtEmployeeName.Focus();
        }
    }
    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            // The command name only gates entry, compared upper-cased; the action itself is chosen
            // by the exact link text, so a link captioned differently does nothing.
            if (e.CommandName.ToUpper() == "VIEW" || e.CommandName.ToUpper() == "DELETE" || e.CommandName.ToUpper() == "EDIT" || e.CommandName.ToUpper() == "UPDATE")
            {
                string name = ((LinkButton)e.CommandSource).Text;
                if (name == "Delete")
                {
                    Guid ID = new Guid(e.CommandArgument.ToString());
                    // Delete needs only the key, so a fresh row carrying just the record ID is
                    // passed to TransactionManager.Delete.
                    DataRow Row = TransactionManager.CreateDataRow("FMS_AuditPlanner");
                    Row["AuditPlannerID"] = ID;
                    if (TransactionManager.Delete(Row, "FMS_AuditPlanner") == true)
                    {
                        MessageBox.Show(Message.MessageType.Success, "Record deleted successfully !");
                        GetData();
                        // Fields are re-enabled and the form is cleared, because the deleted
                        // record may be the one currently shown.
                        DisableEnable(true);
                        FillGridView();
                        ClearControl();
                        SetCtrlFocus();
                    }
                    else
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please contact to administrator !");
                    }
                }
                else if (name == "Edit")
                {
                    // Edit mode loads the row, shows Update and the Active checkbox, then resets
                    // the Enter chain for the new button.
                    ViewRecord(e);
                    htmlSave.Visible = false;
                    htmlUpdate.Visible = true;
                    trActive.Visible = true;
                    SetCtrlFocus();
                    DisableEnable(true);
                    txtEmployeeName.Focus();
                }
                else if (name == "View")
                {
                    // View mode loads the same row but hides both buttons and disables every
                    // field, leaving the form read-only until Cancel.
                    ViewRecord(e);
                    htmlSave.Visible = false;
                    htmlUpdate.Visible = false;
                    trActive.Visible = true;
                    SetCtrlFocus();
                    DisableEnable(false);
                }
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtEmployeeName.Focus();
        }
    }
    /// <summary>
    /// Left empty; a handler is present while deletion itself is handled in RowCommand.
    /// </summary>
    protected void grdMasterView_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

    }
    protected void grdMasterView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                // Rebinding goes through FillGridView, so the current search filter is kept on the
                // new page.
                grdMasterView.PageIndex = e.NewPageIndex;
                FillGridView();
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtEmployeeName.Focus();
        }
    }
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
            {
                // The third cell is hidden in header and data rows alike so those columns stay
                // aligned; footer and pager rows are left alone.
                e.Row.Cells[2].Visible = false;
            }

        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtEmployeeName.Focus();
        }
    }
    private void ViewRecord(GridViewCommandEventArgs e)
    {
        try
        {
            // The command argument carries the record key; storing it here marks the selection
            // that Update later reads.
            vsMasterID = new Guid(e.CommandArgument.ToString());
            // Looks the record up in the cached set rather than the database, so the form shows
            // the values as of the last GetData.
            DataRow[] dr = vsMasterDataSet.Tables[0].Select("[AuditPlannerID]= '" + vsMasterID + "'");
            if (dr != null && dr.Length > 0)
            {
                // Branch and employee names are shown as display text; on Update that text is
                // resolved back to keys through Helper.GetCode.
                txtBranchName.Text = dr[0]["Branch Name"].ToString();
                txtEmployeeName.Text = dr[0]["Employee Name"].ToString();               
                txtVisitStartDate.Text = dr[0]["Visit Start Date"].ToString();
                txtVisitEndDate.Text = dr[0]["Visit End Date"].ToString();
                txtRemarks.Text = dr[0]["Remarks"].ToString();
                // Only the text YES, in any case, checks the box; any other value leaves it
                // unchecked.
                if (dr[0]["Active"].ToString().ToUpper() == "YES")
                {
                    chkIsActive.Checked = true;
                }
                else
                {
                    chkIsActive.Checked = false;
                }
                txtEmployeeName.Focus();
                SetCtrlFocus();
            }
        }
        catch (Exception ex)
        {
            // Shows the full exception text rather than only the message used elsewhere.
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    /// <summary>
    /// Switches all form inputs together; the search box and grid are not affected.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        txtBranchName.Enabled = flag;
        txtEmployeeName.Enabled = flag;
        txtVisitEndDate.Enabled = flag;
        txtVisitStartDate.Enabled = flag;
        txtRemarks.Enabled = flag;
        chkIsActive.Enabled = flag;
    }
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                // Starts from an empty copy of the columns, so a search with no matches exports a
                // sheet with headers only.
                DataTable dtMaster = vsMasterDataSet.Tables[0].Clone();
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Uses the same filter as FillGridView, so the export matches what the grid
                    // lists, across all pages.
                    DataRow[] drSearchRow = vsMasterDataSet.Tables[0].Select("[Employee Name] like '%" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (drSearchRow != null && drSearchRow.Length > 0)
                    {
                        dtMaster = drSearchRow.CopyToDataTable();
                    }
                }
                else
                {
                    dtMaster = vsMasterDataSet.Tables[0].Copy();
                }
                // Adds a serial-number column at position 0, numbered from 1 in row order: the
                // first row gets 1 and the third gets 3.
                dtMaster.Columns.Add("SL#", typeof(System.Int32)).SetOrdinal(0);
                for (int i = 0; i < dtMaster.Rows.Count; i++)
                {
                    dtMaster.Rows[i]["SL#"] = i + 1;
                }
                ExportToExcel.ConvertDtToExcel(dtMaster, "AuditPlanner", "");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            // Searching only re-filters the cached set; new database rows appear only after the
            // next GetData.
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
}
