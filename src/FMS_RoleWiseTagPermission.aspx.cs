/*
 * Lets a user list, search, add and edit per-role permission flags, each stored as one
 * FMS_RoleWiseTagPermission row holding a RoleID and nine boolean columns. GetData fetches the
 * listing once after each change and caches it in ViewState, and FillGridView, paging, ViewRecord
 * and export all read that cached copy without querying again. A grid edit link sets vsMasterID,
 * loads the row into the form and swaps the Save button for Update. Save and Update write through
 * TransactionManager, then reset the form, return to the list card and refetch so the grid shows
 * the change.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CeaseFireLibrary;

public partial class FMS_RoleWiseTagPermission : System.Web.UI.Page
{
    /// <summary>
    /// ViewState keys for the cached listing and for the id of the record being edited; the two
    /// properties below read and write through them.
    /// </summary>
    const string kMasterDataSet = "vsMasterDataSet";
    const string kMasterID = "vsMasterID";

    #region ViewState

    /// <summary>
    /// Id of the record opened for editing, where Guid.Empty means add mode. The value is stored as
    /// a Guid and read back by parsing its string form.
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
    /// Listing DataSet cached across postbacks; the as-cast yields null for anything that is not a
    /// DataSet, and callers treat null as no data.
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
    /// Runs on every request. An empty CompanyName in session redirects to the login page, the
    /// Enter-key wiring is redone and the last message is hidden. Only the first GET loads the
    /// header, data, grid and role list and opens on the list card; later postbacks rely on
    /// ViewState.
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
                // When GetMenuName returns empty, the header label keeps the text it already has.
                string menu = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(menu))
                {
                    lblheader.Text = menu;
                }
                GetData();
                FillGridView();
                BindRole();
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                Card(false);
                txtSearch.Focus();
            }
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }
    /// <summary>
    /// Shows the input card when flag is true and the list card otherwise, so this method never
    /// leaves both visible.
    /// </summary>
    private void Card(bool flag)
    {
        cardInput.Visible = flag;
        cardList.Visible = !flag;
    }
    /// <summary>
    /// On failure the previous cache stays in ViewState and the error is shown instead of being
    /// thrown.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetRoleWiseTagPermission();
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }
    /// <summary>
    /// Binds the grid from the cached DataSet, filtered by the search text when there is any. A
    /// missing set, zero tables or zero rows binds null and leaves the grid empty. The export link
    /// is shown only when at least one row is bound.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Prefix match on the role name. Single quotes are doubled so that Dept's
                    // becomes Dept''s inside the filter literal, and the trailing % makes Adm
                    // match Admin and Administrator.
                    DataRow[] selectecDtRow = vsMasterDataSet.Tables[0].Select("[Role Name] like '" + txtSearch.Text.Replace("'", "''") + "%'");
                    if (selectecDtRow != null && selectecDtRow.Length > 0)
                    {
                        // CopyToDataTable throws on an empty sequence, which is why the length is
                        // checked first.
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
                    // Binding the whole DataSet makes the grid use its first table.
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
    /// Links the role dropdown to whichever of Save or Update is currently visible, so this must
    /// run again after the buttons are swapped. The search box is linked to the Search button.
    /// </summary>
    private void SetCtrlFocus()
    {
        #region set focus
        if (htmlSave.Visible)
        {
            EnterKeyHelper.AddAttributesddlToHtmlBtn(ddlRole, htmlSave);
        }
        else
        {
            EnterKeyHelper.AddAttributesddlToHtmlBtn(ddlRole, htmlUpdate);
        }
        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
        #endregion
    }
    /// <summary>
    /// RoleName is the shown text and RoleID the posted value; ViewRecord later finds items by
    /// their text.
    /// </summary>
    private void BindRole()
    {
        try
        {
            DataSet ds = InformationManager.GetActiveRole();

            ddlRole.DataSource = ds;
            ddlRole.DataTextField = "RoleName";
            ddlRole.DataValueField = "RoleID";
            ddlRole.DataBind();
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }
    /// <summary>
    /// Returns the form to add mode: Save shown, record id cleared, first role selected and all
    /// nine flags unchecked.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;        
        ddlRole.SelectedIndex = 0;
        chkPendingPI.Checked = chkPendingPO.Checked = chkVOC.Checked = chkItemMinimumLevel.Checked = chkFMSAudit.Checked =
            chkSupervisorAudit.Checked = chkVirtualAudit.Checked = chkSupervisorAuditChart.Checked = chkJobSkillAuditChart.Checked = false;
        ddlRole.Focus();
    }
    #region Save, Update, Cancel,AddNew,Export,Search
    /// <summary>
    /// Inserts a new permission row for the selected role under a fresh Guid key. RoleID is
    /// upper-cased here, the same way Update writes it.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(ddlRole.SelectedValue))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Select Role !");
                ddlRole.Focus();
                return;
            }

            DataRow newRow = TransactionManager.CreateDataRow("FMS_RoleWiseTagPermission");
            newRow["RoleWiseTagPermissionID"] = Guid.NewGuid();
            newRow["RoleID"] = ddlRole.SelectedValue.ToUpper();
            newRow["PendingPI"] = chkPendingPI.Checked ;
            newRow["PendingPO"] =  chkPendingPO .Checked ;
            newRow["VOC"] =  chkVOC .Checked ;
            newRow["ItemMinimumLevel"] =  chkItemMinimumLevel.Checked ;
            newRow["FMSAudit"] =  chkFMSAudit.Checked ;
            newRow["SupervisorAudit"] = chkSupervisorAudit.Checked ;
            newRow["VirtualAudit"] = chkVirtualAudit.Checked ;            
            newRow["SupervisorAuditChart"] = chkSupervisorAuditChart.Checked;
            newRow["JobSkillAuditChart"] = chkJobSkillAuditChart.Checked;

            TransactionManager.Save(newRow, "FMS_RoleWiseTagPermission");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            ClearControl();
            SetCtrlFocus();
            Card(false);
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
    /// Requires a record opened from the grid and a selected role. It fetches the stored row by
    /// vsMasterID, overwrites the role and all nine flags from the form and writes the row back. It
    /// then returns to add mode and the list card and refetches.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                ddlRole.Focus();
                return;
            }
            if (string.IsNullOrEmpty(ddlRole.SelectedValue))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Select Role !");
                ddlRole.Focus();
                return;
            }
            
            DataRow updateRow = InformationManager.GetDataRow("FMS_RoleWiseTagPermission", "RoleWiseTagPermissionID", vsMasterID.ToString());
            // Writes back the same key the row was fetched by.
            updateRow["RoleWiseTagPermissionID"] = vsMasterID;
            updateRow["RoleID"] = ddlRole.SelectedValue.ToUpper();
            updateRow["PendingPI"] = chkPendingPI.Checked;
            updateRow["PendingPO"] = chkPendingPO .Checked ;
            updateRow["ItemMinimumLevel"] =  chkItemMinimumLevel .Checked ;
            updateRow["VOC"] =  chkVOC .Checked ;
            updateRow["FMSAudit"] =  chkFMSAudit.Checked ;
            updateRow["SupervisorAudit"] =  chkSupervisorAudit.Checked ;
            updateRow["VirtualAudit"] =  chkVirtualAudit.Checked ;            
            updateRow["SupervisorAuditChart"] = chkSupervisorAuditChart.Checked;
            updateRow["JobSkillAuditChart"] = chkJobSkillAuditChart.Checked;

            TransactionManager.Update(updateRow, "FMS_RoleWiseTagPermission");
            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
            ClearControl();
            SetCtrlFocus();
            Card(false);
            GetData();
            FillGridView();
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
            ddlRole.Focus();
        }
    }
    /// <summary>
    /// Drops any form edits without saving and shows the list card again.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            ClearControl();
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = false;
            cardList.Visible = true;
            txtSearch.Focus();
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
            ddlRole.Focus();
        }
    }
    /// <summary>
    /// Only switches to the input card and does not reset any fields, so it relies on ClearControl
    /// having run after the last edit.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            Card(true);
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }
    #endregion
    #region GridView Related
    /// <summary>
    /// The edit link's CommandArgument carries the record id, which becomes vsMasterID. ViewRecord
    /// then fills the form from the cache and Update replaces Save. SetCtrlFocus runs after the
    /// swap so the role dropdown is linked to Update.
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
            ddlRole.Focus();
        }
        catch (Exception exp)
        {
            // Unlike the other handlers, this one shows the whole exception text, including the
            // stack trace.
            MessageBox.Show(Message.MessageType.Error, exp.ToString());
        }

    }
    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {
    }
    /// <summary>
    /// Paging re-runs FillGridView, so the current search filter stays applied on the new page.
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
            ddlRole.Focus();
        }
    }
    /// <summary>
    /// Hides the third column (index 2) in the header and every data row, so those cells stay in
    /// the grid but are not rendered. Footer and pager rows are left unchanged.
    /// </summary>
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
            {
                e.Row.Cells[2].Visible = false;
            }

        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
            ddlRole.Focus();
        }
    }
    #endregion
    #region ViewRecord
    /// <summary>
    /// Fills the form from the cached row whose RoleWiseTagPermissionID equals vsMasterID; with no
    /// match, the form keeps its values. The listing uses display column names and holds YES/NO
    /// text. Each flag is checked only when the upper-cased text is YES, so yes and Yes count too.
    /// </summary>
    private void ViewRecord()
    {
        DataRow[] drs = vsMasterDataSet.Tables[0].Select("[RoleWiseTagPermissionID]= '" + vsMasterID + "'");
        if (drs != null && drs.Length > 0)
        {
            // The upper-cased role name is matched against item texts, and FindByText is
            // case-sensitive. A stored Admin therefore matches only an item whose text is ADMIN;
            // otherwise the current selection is kept.
            if (ddlRole.Items.FindByText(drs[0]["Role Name"].ToString().ToUpper()) != null)
            {
                ddlRole.SelectedIndex = ddlRole.Items.IndexOf(ddlRole.Items.FindByText(drs[0]["Role Name"].ToString().ToUpper()));
            }
            if (drs[0]["Pending PI"].ToString().ToUpper() == "YES")
            {
                chkPendingPI.Checked = true;
            }
            else
            {
                chkPendingPI.Checked = false;
            }
            if (drs[0]["Pending PO"].ToString().ToUpper() == "YES")
            {
                chkPendingPO .Checked  = true;
            }
            else
            {
                chkPendingPO.Checked = false;
            }
            if (drs[0]["Item Minimum Level"].ToString().ToUpper() == "YES")
            {
                chkItemMinimumLevel.Checked = true;
            }
            else
            {
                chkItemMinimumLevel.Checked = false;
            }
            // The VOC flag is read from the listing's Feedback/Suggestion column.
            if (drs[0]["Feedback/Suggestion"].ToString().ToUpper() == "YES")
            {
                chkVOC .Checked  = true;
            }
            else
            {
                chkVOC .Checked  = false;
            }
            if (drs[0]["FMS Audit"].ToString().ToUpper() == "YES")
            {
                chkFMSAudit.Checked = true;
            }
            else
            {
                chkFMSAudit.Checked = false;
            }
            if (drs[0]["Supervisor Audit"].ToString().ToUpper() == "YES")
            {
                chkSupervisorAudit.Checked = true;
            }
            else
            {
                chkSupervisorAudit.Checked = false;
            }
            if (drs[0]["Virtual Audit"].ToString().ToUpper() == "YES")
            {
                chkVirtualAudit.Checked = true;
            }
            else
            {
                chkVirtualAudit.Checked = false;
            }
            if (drs[0]["Supervisor Audit Chart"].ToString().ToUpper() == "YES")
            {
                chkSupervisorAuditChart.Checked = true;
            }
            else
            {
                chkSupervisorAuditChart.Checked = false;
            }
            if (drs[0]["Job Skill Audit Chart"].ToString().ToUpper() == "YES")
            {
                chkJobSkillAuditChart.Checked = true;
            }
            else
            {
                chkJobSkillAuditChart.Checked = false;
            }
            ddlRole.Focus();
            SetCtrlFocus();
        }
    }
    #endregion
    #region DisableEnable
    /// <summary>
    /// Sets Enabled on the role dropdown and on six of the flag checkboxes. Every call in this page
    /// passes true.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        ddlRole.Enabled = flag;
        chkPendingPI.Enabled = flag;
        chkPendingPO.Enabled = flag;
        chkItemMinimumLevel.Enabled = flag;
        chkFMSAudit.Enabled = flag;
        chkSupervisorAudit.Enabled = flag;
        chkVirtualAudit.Enabled = flag;
    }
    #endregion DisableEnable
    #region ImportExcel
    /// <summary>
    /// Exports the cached listing with the same prefix filter the grid uses and puts a 1-based SL#
    /// column first; three matching rows get SL# 1, 2 and 3. If the search matches nothing, the
    /// empty Clone with the same columns is exported.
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
                    DataRow[] selectecDtRow = vsMasterDataSet.Tables[0].Select("[Role Name] like '" + txtSearch.Text.Replace("'", "''") + "%'");
                    if (selectecDtRow != null && selectecDtRow.Length > 0)
                    {
                        exportDt = selectecDtRow.CopyToDataTable();
                    }
                }
                else
                {
                    // Copy is used so that adding SL# does not change the cached listing table.
                    exportDt = vsMasterDataSet.Tables[0].Copy();
                }
                exportDt.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                for (int i = 0; i < exportDt.Rows.Count; i++)
                {
                    exportDt.Rows[i]["SL#"] = i + 1;
                }
                ExportToExcel.ConvertDtToExcel(exportDt, "FMS_RoleWiseTagPermission", "");
            }
        }
        catch (Exception exp)
        {
            MessageBox.Show(Message.MessageType.Error, exp.Message);
        }
    }
    /// <summary>
    /// Searching re-filters the cached listing; it does not refetch from the data source.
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
