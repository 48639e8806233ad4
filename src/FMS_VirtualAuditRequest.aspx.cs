/*
 * Lets a user list, search, create and edit virtual audit requests, each holding a branch, area,
 * completion date and time, image and video flags and remarks. GetData caches the listing DataSet
 * in ViewState, and every grid bind, filter, edit load and export reads that copy. New requests go
 * through a dedicated TransactionManager save call that also receives the current employee id.
 * Edits load the stored row by vsMasterID, overwrite its fields and write it back. Both paths turn
 * the branch text into an office id through Helper.GetCode and PKMaster.GetOfficeID.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CeaseFireLibrary;

public partial class FMS_VirtualAuditRequest : System.Web.UI.Page
{
    /// <summary>
    /// ViewState keys for the cached listing and for the id of the request being edited.
    /// </summary>
    const string kMasterDataSet = "vsMasterDataSet";
    const string kMasterID = "vsMasterID";    

    #region ViewState

    /// <summary>
    /// Id of the request opened for editing, where Guid.Empty means add mode. It is stored as a
    /// Guid and read back by parsing its string form.
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            if (ViewState[kMasterID] != null)
                return (Guid)new Guid(ViewState[kMasterID].ToString());
            else
                return Guid.Empty;
        }
        set
        {
            ViewState[kMasterID] = value;
        }
    }

    /// <summary>
    /// Listing DataSet cached across postbacks; null means nothing has been loaded yet.
    /// </summary>
    private DataSet vsMasterDataSet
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
    #region GridView Paging

    #endregion    
    /// <summary>
    /// Runs on every request. An empty CompanyName in session redirects to the login page, and the
    /// Enter-key wiring is redone. Only the first GET loads the header and data and shows the list
    /// card with Save active.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            this.SetCtrlFocus();
            MessageBox.Visible = false;
            if (!Page.IsPostBack)
            {
                string menu = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(menu))
                {
                    lblheader.Text = menu;
                }
                GetData();
                FillGridView();
                cardInput.Visible = false;
                cardList.Visible = true;
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                txtSearch.Focus();
            }
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }
    /// <summary>
    /// On failure the previously cached listing is kept and the error is shown.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetVirtualAuditRequest();
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }
    /// <summary>
    /// Binds the grid from the cache, filtered by branch name when search text is present. No set,
    /// no table or no rows binds null. Export is shown only when at least one row is bound.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // The search text goes through Helper.EscapeLikeValue before it is placed
                    // inside the quoted literal, and the trailing % makes Nor match North and
                    // Northeast.
                    DataRow[] selectecDtRow = vsMasterDataSet.Tables[0].Select("[Branch Name] like '" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (selectecDtRow != null && selectecDtRow.Length > 0)
                    {
                        grdMasterView.DataSource = selectecDtRow.CopyToDataTable();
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
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }
    /// <summary>
    /// Chains Enter from branch to area, date, time, the image and video checkboxes and then
    /// remarks. Remarks is linked to Save only while Save is visible; in edit mode no link from
    /// remarks is added.
    /// </summary>
    private void SetCtrlFocus()
    {
        #region set focus
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBranchName, txtAreaName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtAreaName, txtAuditCompletionDate);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtAuditCompletionDate, txtAuditCompletionTime);
        EnterKeyHelper.AddAttributesTxtBoxToChkBox(txtAuditCompletionTime, IsImageRequired);
        EnterKeyHelper.AddAttributesChkBoxToChkBox(IsImageRequired, IsVideoRequired);
        EnterKeyHelper.AddAttributesChkBoxToTxtBox(IsVideoRequired, txtRemarks);
        if (htmlSave.Visible)
        {
            EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtRemarks, htmlSave);
        }
        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
        #endregion
    }
    /// <summary>
    /// Empties every input and puts Save back in place of Update.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        htmlSave.Visible = true;
        txtBranchName.Text = string.Empty;
        txtAreaName.Text = string.Empty;
        txtAuditCompletionDate.Text = string.Empty;
        txtAuditCompletionTime.Text = string.Empty;
        IsImageRequired.Checked = false;
        IsVideoRequired.Checked = false;
        txtRemarks.Text = string.Empty;
        // Clearing the id takes the form back to add mode.
        vsMasterID = Guid.Empty;
        txtBranchName.Focus();
    }
    #region Save, Update, Cancel,AddNew,Export,Search
    /// <summary>
    /// Checks area, date and time, then saves a new request.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(txtAreaName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Area Name !");
                txtAreaName.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtAuditCompletionDate.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Audit Completion Date !");
                txtAuditCompletionDate.Focus();
                return;
            }
            // The date text is converted here and checked against both DateTime bounds before it
            // is used.
            DateTime auditCompletionDate = GenericConversion.ConvertToDateTime(txtAuditCompletionDate.Text);
            // A result on the MinValue or MaxValue date is rejected as an invalid date.
            if (auditCompletionDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Audit Completion Date !");
                txtAuditCompletionDate.Focus();
                return;
            }
            if (auditCompletionDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Audit Completion Date !");
                txtAuditCompletionDate.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtAuditCompletionTime.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Audit Completion Time !");
                txtAuditCompletionTime.Focus();
                return;
            }
            //For Office ID
            Guid OfficeID = PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));

            // The time is passed on as raw text, together with SessionManager.EmployeeID. No
            // record id is chosen here.
            TransactionManager.FMS_Save_VirtualAudit(OfficeID, txtAreaName.Text.ToString(),
                auditCompletionDate, txtAuditCompletionTime.Text.ToString(),
                IsImageRequired.Checked, IsVideoRequired.Checked, txtRemarks.Text.ToString(), SessionManager.EmployeeID);

            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
        }
        catch (Exception exp)
        {
            // The list is refreshed even after a failed save. Any second failure is swallowed so
            // that the original error is the message shown.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception)
            {
            }
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }
    /// <summary>
    /// Runs the same checks as Save, with the two date bounds in one test. It then loads the stored
    /// row by vsMasterID and overwrites every editable column, recomputing the office id from the
    /// branch text. Afterwards the form returns to add mode and the list card and the listing is
    /// refetched.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(txtAreaName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Area Name !");
                txtAreaName.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtAuditCompletionDate.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Audit Completion Date !");
                txtAuditCompletionDate.Focus();
                return;
            }
            DateTime auditCompletionDate = GenericConversion.ConvertToDateTime(txtAuditCompletionDate.Text);
            if (auditCompletionDate.Date == DateTime.MinValue.Date || auditCompletionDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Audit Completion Date !");
                txtAuditCompletionDate.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtAuditCompletionTime.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Audit Completion Time !");
                txtAuditCompletionTime.Focus();
                return;
            }
            DataRow dr = InformationManager.GetDataRow("FMS_VirtualAuditRequest", "VirtualAuditRequestID", vsMasterID.ToString());
            dr["OfficeID"] = PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            dr["AreaName"] = txtAreaName.Text;
            dr["AuditCompletionDate"] = auditCompletionDate;
            dr["AuditCompletionTime"] = txtAuditCompletionTime.Text;
            dr["IsImageRequired"] = IsImageRequired.Checked;
            dr["IsVideoRequired"] = IsVideoRequired.Checked;
            dr["Remarks"] = txtRemarks.Text;
            TransactionManager.Update(dr, "FMS_VirtualAuditRequest");

            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
            ClearControl();
            SetCtrlFocus();
            cardInput.Visible = false;
            cardList.Visible = true;
            GetData();
            FillGridView();
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }
    /// <summary>
    /// Drops any form edits, goes back to the list card and re-enables all inputs.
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
            txtBranchName.Focus();
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
            txtBranchName.Focus();
        }
    }
    /// <summary>
    /// Only switches cards and does not reset any fields, so it relies on ClearControl having run
    /// after the last edit.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            cardInput.Visible = true;
            cardList.Visible = false;
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }
    #endregion
    #region GridView Related
    /// <summary>
    /// The edit link's CommandArgument becomes vsMasterID. ViewRecord fills the form from the
    /// cached row and Update replaces Save. SetCtrlFocus then runs with Save hidden, so remarks
    /// gets no Enter link.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lnkUpdate = sender as LinkButton;
            vsMasterID = GenericConversion.ConvertToGUID(lnkUpdate.CommandArgument);
            ViewRecord();
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = true;
            cardList.Visible = false;
            txtBranchName.Focus();
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.ToString());
        }

    }    
    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            if (e.CommandName.ToUpper() == "VIEW" || e.CommandName.ToUpper() == "DELETE" || e.CommandName.ToUpper() == "EDIT" || e.CommandName.ToUpper() == "UPDATE")
            {
                LinkButton lnkUpdate = (LinkButton)e.CommandSource;
                string Id = lnkUpdate.Text;
            }
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
            txtBranchName.Focus();
        }
    }
    /// <summary>
    /// Paging re-runs FillGridView, so the branch filter stays applied on the new page.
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
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }
    /// <summary>
    /// Hides the second column (index 1) in the header and every data row; footer and pager rows
    /// are left unchanged.
    /// </summary>
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
            {
                e.Row.Cells[1].Visible = false;
            }

        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }    
    #endregion
    #region ViewRecord
    /// <summary>
    /// Copies the matched cached row into the form and changes nothing when no row matches. The
    /// date field gets the cell's ToString text, which Save and Update parse again. The YES test is
    /// case-sensitive, so only an exact YES checks a box.
    /// </summary>
    private void ViewRecord()
    {
        // The row is looked up only in the cached list, by VirtualAuditRequestID.
        DataRow[] drs = vsMasterDataSet.Tables[0].Select("[VirtualAuditRequestID]= '" + vsMasterID + "'");
        if (drs != null && drs.Length > 0)
        {
            txtBranchName.Text = drs[0]["Branch Name"].ToString();
            txtAreaName.Text = drs[0]["Area Name"].ToString();
            txtAuditCompletionDate.Text = drs[0]["Audit Completion Date"].ToString();
            txtAuditCompletionTime.Text = drs[0]["Audit Completion Time"].ToString();
            IsImageRequired.Checked = drs[0]["Image Required"].ToString() == "YES";
            IsVideoRequired.Checked = drs[0]["Video Required"].ToString() == "YES";
            txtRemarks.Text = drs[0]["Remarks"].ToString();
            txtBranchName.Focus();
            SetCtrlFocus();
        }
    }
    #endregion
    #region DisableEnable
    /// <summary>
    /// Sets Enabled on all seven inputs together. Every call in this page passes true.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        txtBranchName.Enabled = flag;
        txtAreaName.Enabled = flag;
        txtAuditCompletionDate.Enabled = flag;
        txtAuditCompletionTime.Enabled = flag;
        IsImageRequired.Enabled = flag;
        IsVideoRequired.Enabled = flag;
        txtRemarks.Enabled = flag;
    }
    #endregion DisableEnable
    #region ImportExcel
    /// <summary>
    /// Exports the cached listing with the grid's branch prefix filter and puts a 1-based SL#
    /// column first. With no match, the empty clone with the same columns is exported.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                DataTable exportDt = vsMasterDataSet.Tables[0].Clone();
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] selectecDtRow = vsMasterDataSet.Tables[0].Select("[Branch Name] like '" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (selectecDtRow != null && selectecDtRow.Length > 0)
                    {
                        exportDt = selectecDtRow.CopyToDataTable();
                    }
                }
                else
                {
                    // Copy is used so that adding SL# leaves the cached listing table unchanged.
                    exportDt = vsMasterDataSet.Tables[0].Copy();
                }
                exportDt.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                for (int i = 0; i < exportDt.Rows.Count; i++)
                {
                    exportDt.Rows[i]["SL#"] = i + 1;
                }
                ExportToExcel.ConvertDtToExcel(exportDt, "FMS_VirtualAuditRequest", "");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Re-filters the cached listing by branch name without refetching.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {            
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion ImportExcel
}
