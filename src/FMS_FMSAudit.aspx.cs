/*
 * Lets the signed-in employee pick an entry from their audit planner, rate each checklist item and
 * save the result. Page_Load fills the master grid from GetData, which caches the planner DataSet
 * in view state for paging and lookups. A row link stores the chosen planner ID in view state, and
 * ViewRecord loads the checklist grid before the input card is shown. btnSave_Click validates the
 * header and every row, then writes a summary row, the detail rows and the planner update in one
 * DbTransaction. After a successful save the stored ID is reset to empty, so saving again needs a
 * new selection.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CeaseFireLibrary;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Data.Common;
using AjaxControlToolkit;


public partial class FMS_FMSAudit : System.Web.UI.Page
{
    #region Data Member
    /// <summary>
    /// View state keys under which the planner DataSet and the selected planner ID survive
    /// postbacks between selecting a row and saving.
    /// </summary>
    private const string kMasterDataSet = "vsMasterDataSet";
    private const string kMasterID = "vsMasterID";
    /// <summary>
    /// Selected planner row ID; Guid.Empty means nothing is selected, which btnSave_Click refuses
    /// before doing any other check.
    /// </summary>
    private Guid vsMasterID
    {
        get { if (ViewState[kMasterID] != null) { return new Guid(ViewState[kMasterID].ToString()); } else { return Guid.Empty; } }
        set { ViewState[kMasterID] = value; }
    }
    /// <summary>
    /// Planner DataSet cached in view state so that paging and ViewRecord reuse it without fetching
    /// again; the getter yields null when nothing has been stored.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get { if (ViewState[kMasterDataSet] != null) { return ViewState[kMasterDataSet] as DataSet; } else { return null; } }
        set { ViewState[kMasterDataSet] = value; }
    }
    #endregion

    #region Page Load
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            { Response.Redirect("~/LogIn.aspx"); }
            MessageBox.Visible = false;
            // First load only: header text, planner list, list card visible, save area hidden, and
            // the employee box locked to the session user with today's date.
            if (!Page.IsPostBack)
            {
                string strMenuName = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(strMenuName)) { lblheader.Text = strMenuName; }
                GetData();
                Card(true);
                divSave.Visible = false;
                // The box is locked to the session user, but btnSave_Click still resolves this
                // text through Helper.GetCode and PKMaster.GetEmployeeID, so it must stay in a
                // form those calls accept.
                txtEmployeeName.Enabled = false;
                txtEmployeeName.Text = SessionManager.EmployeeCodeName;
                txtDate.Text = System.DateTime.Now.ToString("dd/MM/yyy");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion

    #region Fill Grid
    /// <summary>
    /// Loads the session employee's planner into vsMasterDataSet and binds the master grid; a null,
    /// tableless or empty result binds null, so the grid shows no rows.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetAuditPlanner(SessionManager.EmployeeID);
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                grdMasterView.DataSource = vsMasterDataSet;
                grdMasterView.DataBind();
            }
            else
            {
                grdMasterView.DataSource = null;
                grdMasterView.DataBind();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion

    #region Save
    /// <summary>
    /// Header checks run in order (selection, branch, employee, audit date, grid rows) and stop at
    /// the first failure with a message; every grid row is then checked before anything is written.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            #region Checking
            // vsMasterID is set only by lnkUpdate_Click and cleared after a successful save, so
            // this catches a save with no current selection.
            if (vsMasterID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Contact to Branch !");
                return;
            }

            Guid OfficeID = PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            if (OfficeID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please check Branch name !");
                return;
            }

            Guid EmployeeID = PKMaster.GetEmployeeID(Helper.GetCode(txtEmployeeName.Text));
            if (EmployeeID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please check Employee name !");
                txtEmployeeName.Focus();
                return;
            }

            // Dates equal to DateTime.MinValue or DateTime.MaxValue are rejected, as is any date
            // before today.
            DateTime dtAudit = GenericConversion.ConvertToDateTime(txtDate.Text);
            if (dtAudit.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Audit Date !");
                txtDate.Focus();
                return;
            }
            if (dtAudit.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Audit Date !");
                txtDate.Focus();
                return;
            }

            // Only the date parts are compared: if today is the 10th, the 9th is rejected and the
            // 10th, at any time of day, is accepted.
            if (dtAudit.Date < System.DateTime.Now.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Audit Date can not be less than current date !");
                txtDate.Focus();
                return;
            }

            if (grdTransaction.Rows.Count <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "There is no record to rate !");
                return;
            }


            #endregion

            // One new summary ID links the summary row to every detail row built in the loop
            // below.
            Guid FMSAuditSummaryID = System.Guid.NewGuid();
            DataRow drAuditSummary = TransactionManager.CreateDataRow("FMS_AuditSummary");
            drAuditSummary["FMSAuditSummaryID"] = FMSAuditSummaryID;
            drAuditSummary["OfficeID"] = OfficeID;
            drAuditSummary["EmployeeID"] = EmployeeID;
            drAuditSummary["AuditDate"] = dtAudit;

            DataTable dtAudit1 = TransactionManager.CreateDataTable("FMS_AuditDeteil");
            // Each grid row becomes one detail row. Because validation sits inside the loop, a bad
            // third row returns before any save, even though rows one and two are already in the
            // in-memory table.
            for (int i = 0; i < grdTransaction.Rows.Count; i++)
            {
                #region Grid Checking

                Label lblAudit = (Label)grdTransaction.Rows[i].FindControl("lblAudit");
                Label lblAuditID = (Label)grdTransaction.Rows[i].FindControl("lblAuditID");
                Rating rt = (Rating)grdTransaction.Rows[i].FindControl("rtRating");
                DropDownList ddlyes = (DropDownList)grdTransaction.Rows[i].FindControl("ddlyes");
                TextBox txtRemarks = (TextBox)grdTransaction.Rows[i].FindControl("txtRemarks");

                Guid AuditID = GenericConversion.ConvertToGUID(lblAuditID.Text);
                if (AuditID == System.Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please check Audit Description: " + lblAudit.Text + " !");
                    return;
                }

                // A "NO" answer requires remarks and skips the rating check, while any other
                // answer requires a rating above zero. The rating is stored in both cases, so a
                // "NO" row can carry 0.
                if (ddlyes.SelectedValue == "NO")
                {
                    if (string.IsNullOrEmpty(txtRemarks.Text))
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please Enter Remarks !");
                        txtRemarks.Focus();
                        return;
                    }
                }
                else if (rt.CurrentRating <= 0)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Enter Rating !");
                    rt.Focus();
                    return;
                }
                Int32 intRating = rt.CurrentRating;

                #endregion Grid Checking

                #region Table

                DataRow drAudit = dtAudit1.NewRow();

                drAudit["FMSAuditDeteilID"] = System.Guid.NewGuid();
                drAudit["FMSAuditSummaryID"] = FMSAuditSummaryID;
                drAudit["AuditChecklistMasterID"] = AuditID;
                drAudit["Yes_No"] = ddlyes.SelectedValue;
                drAudit["Rating"] = intRating;
                drAudit["Remarks"] = txtRemarks.Text;
                drAudit["CreatedBy"] = SessionManager.EmployeeID;
                drAudit["CreatedOn"] = System.DateTime.Now;

                dtAudit1.Rows.Add(drAudit);

                #endregion Table
            }

            // Summary, detail rows and the planner update belong to one unit, all on this
            // transaction, so a rollback covers the planner update too.
            DbTransaction myTransaction = TransactionManager.CreateTransaction();

            // Each step that returns false rolls back and returns at once, so a later step never
            // runs after an earlier one fails. The Connection check keeps Rollback off a
            // transaction whose connection is already gone.
            try
            {
                if (!TransactionManager.Save(drAuditSummary, "FMS_AuditSummary", myTransaction))
                {
                    if (myTransaction != null && myTransaction.Connection != null) { myTransaction.Rollback(); }
                    MessageBox.Show(Message.MessageType.Error, "Error in saving record !");
                    return;
                }

                // Detail rows are written by bulk copy on the same transaction as the summary row.
                if (!TransactionManager.SaveThroughSQLBulkCopy(dtAudit1, "FMS_AuditDeteil", myTransaction))
                {
                    if (myTransaction != null && myTransaction.Connection != null) { myTransaction.Rollback(); }
                    MessageBox.Show(Message.MessageType.Error, "Error in saving record !");
                    return;
                }
                if (!TransactionManager.FMS_Update_AuditPlanner(vsMasterID, EmployeeID, myTransaction))
                {
                    if (myTransaction != null && myTransaction.Connection != null) { myTransaction.Rollback(); }
                    MessageBox.Show(Message.MessageType.Error, "Error in saving record !");
                    return;
                }
                // After the commit, the checklist is cleared, the selection is reset and the
                // planner is reloaded, so the list reflects FMS_Update_AuditPlanner before the
                // list card is shown again.
                myTransaction.Commit();
                MessageBox.Show(Message.MessageType.Information, "Record updated successfully !");
                grdTransaction.DataSource = null;
                grdTransaction.DataBind();
                divSave.Visible = false;
                vsMasterID = Guid.Empty;
                GetData();
                Card(true);
            }
            catch (Exception ex)
            {
                // Any exception from the save steps or Commit lands here and is rolled back where
                // the transaction still has a connection.
                if (myTransaction != null && myTransaction.Connection != null) { myTransaction.Rollback(); }
                MessageBox.Show(Message.MessageType.Error, ex.Message);
                return;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            return;
        }
    }
    #endregion

    #region LinkButton
    /// <summary>
    /// Drops the checklist and returns to the list card. vsMasterID keeps its value.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            grdTransaction.DataSource = null;
            grdTransaction.DataBind();
            Card(true);
            divSave.Visible = false;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }


    #endregion

    #region Card
    /// <summary>
    /// true shows the list card and false the input card; exactly one of the two is visible
    /// afterwards.
    /// </summary>
    protected void Card(bool flag)
    {
        try
        {
            cardInput.Visible = !flag;
            cardList.Visible = flag;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    #endregion

    #region Grid Master
    /// <summary>
    /// Paging rebinds from the cached vsMasterDataSet instead of calling GetData; with no cache,
    /// the page index is left unchanged.
    /// </summary>
    protected void grdMasterView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                grdMasterView.PageIndex = e.NewPageIndex;
                grdMasterView.DataSource = vsMasterDataSet;
                grdMasterView.DataBind();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion

    #region Select Row
    /// <summary>
    /// Finds the planner row matching vsMasterID in the cached set, fills the branch, employee and
    /// date fields from it, and binds the checklist. The save area is shown only when the checklist
    /// has rows; if no planner row matches, fields and grids stay as they were.
    /// </summary>
    private void ViewRecord()
    {
        try
        {
            DataRow[] dr = vsMasterDataSet.Tables[0].Select("[AuditPlannerID]= '" + vsMasterID + "'");
            if (dr != null && dr.Length > 0)
            {
                txtBranchName.Text = dr[0]["Branch Name"].ToString();
                txtEmployeeName.Text = SessionManager.EmployeeCodeName.ToString();
                txtDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
                DataSet dtsAudit = InformationManager.GetFMSAuditChecklist();
                if (dtsAudit != null && dtsAudit.Tables.Count > 0 && dtsAudit.Tables[0].Rows.Count > 0)
                {
                    grdTransaction.DataSource = dtsAudit;
                    grdTransaction.DataBind();
                    divSave.Visible = true;
                }
                else
                {
                    grdTransaction.DataSource = null;
                    grdTransaction.DataBind();
                    divSave.Visible = false;
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    /// <summary>
    /// The link's CommandArgument carries the planner ID. It must be stored before ViewRecord,
    /// which filters by it. The input card is shown even when ViewRecord finds no matching row.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lnkbtn = sender as LinkButton;
            vsMasterID = GenericConversion.ConvertToGUID(lnkbtn.CommandArgument);
            ViewRecord();
            Card(false);
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    #endregion
}
