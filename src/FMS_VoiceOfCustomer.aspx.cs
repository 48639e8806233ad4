/*
 * Records voice-of-customer entries for the signed-in employee, showing that employee's entries
 * from a ViewState cache, filtered by department name prefix. Each new entry gets the department's
 * complaint handler as assignee. An ISSUE entry also gets a counter-based case number and an open
 * status, and the counter read and the save share one database transaction. The date box is
 * refilled with today and disabled on every request, so the saved date is the current day. Search,
 * paging and export all read the cached dataset.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.Common;

public partial class FMS_VoiceOfCustomer : System.Web.UI.Page
{
    #region ViewState Variable
    private const string kMasterDataSet = "vsMasterDataSet";
    private const string kMasterID = "vsMasterID";

    /// <summary>
    /// Key kept in ViewState, reset to Guid.Empty by ClearControl; Guid.Empty when none is stored.
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            if (ViewState[kMasterID] != null)
                return new Guid(ViewState[kMasterID].ToString());
            else
                return Guid.Empty;
        }
        set { ViewState[kMasterID] = value; }
    }
    /// <summary>
    /// Cached entries, reused by paging, search and export; null until GetData stores them.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (ViewState[kMasterDataSet] != null)
                return (ViewState[kMasterDataSet]) as DataSet;
            else
                return null;
        }
        set { ViewState[kMasterDataSet] = value; }
    }
    #endregion

    #region Page Events

    /// <summary>
    /// Each request checks the session, rebuilds the Enter chain, hides the message box and resets
    /// the date box before any handler runs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(CeaseFireLibrary.SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            SetCtrlFocus();
            MessageBox.Visible = false;
            txtDate.Enabled = false;
            // Rewritten on every request, so a date loaded into the box does not survive to the
            // next postback.
            txtDate.Text = System.DateTime.Now.ToString("dd/MM/yyy");
            // First load only: list card shown, entries loaded and bound, search box focused.
            if (!Page.IsPostBack)
            {
                string strHeaderName = CeaseFireLibrary.Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(strHeaderName))
                {
                    lblheader.Text = strHeaderName;
                }
                cardInput.Visible = false;
                cardList.Visible = true;
                GetData();
                FillGridView();
                htmlSave.Visible = true;
                txtSearch.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message );
        }
    }
    #endregion

    #region Private Function
    private void GetData()
    {
        try
        {
            // Only entries for the session's employee are fetched.
            vsMasterDataSet = CeaseFireLibrary.InformationManager.GetVoiceOfCustomer(CeaseFireLibrary.SessionManager.EmployeeID);
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message );
        }
    }

    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Doubling quotes keeps the filter expression valid: a search of R&D's becomes
                    // R&D''s inside the quoted text.
                    DataRow[] foundrows = vsMasterDataSet.Tables[0].Select("[Department Name] like '" + txtSearch.Text.Replace("'", "''") + "%'");
                    if (foundrows != null && foundrows.Length > 0)
                    {
                        grdMasterView.DataSource = foundrows.CopyToDataTable<DataRow>();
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
                    // With no search text the whole dataset is bound, whose first table is the one
                    // filtered above.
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
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message );
        }
    }

    /// <summary>
    /// Enter moves department, type, priority, remarks, then Save, and Enter in the search box runs
    /// the search.
    /// </summary>
    private void SetCtrlFocus()
    {
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToddlist(txtDepartment, ddlType);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesddlToddl(ddlType, ddlPriority);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesddlistToTxtBox(ddlPriority, txtRemarks);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtRemarks, htmlSave);       
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }
    /// <summary>
    /// Resets the fields and key; the search text is kept, so the reloaded grid after a save stays
    /// filtered.
    /// </summary>
    private void ClearControl()
    {
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;
        txtDepartment.Text = string.Empty;
        ddlType.SelectedIndex = 0;
        ddlPriority.SelectedIndex = 0;
        txtRemarks.Text = string.Empty;
        txtDepartment.Focus();
    }
    #endregion

    #region Button Events
    /// <summary>
    /// Checks in order: department must resolve, remarks must be non-empty, and the department must
    /// have a handler; any failure stops before a transaction opens.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            Guid departmentID = CeaseFireLibrary.PKMaster.GetDepartmentID(txtDepartment.Text);
            if (departmentID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Department Name !");
                txtDepartment.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtRemarks.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Remarks !");
                txtRemarks.Focus();
                return;
            }
            // Uses the resolved department key, so it can run only after the department check.
            Guid assignTo = CeaseFireLibrary.PKMaster.GetComplaintHandlers_EmployeeID(departmentID);
            if (assignTo == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Handler not mapped to any employee !");
                txtDepartment.Focus();
                return;
            }
            Guid employeeId = CeaseFireLibrary.SessionManager.EmployeeID;
            DataRow drow = CeaseFireLibrary.TransactionManager.CreateDataRow("FMS_VoiceOfCustomer");
            drow["VOCID"] = Guid.NewGuid();
            drow["DepartmentID"] = departmentID;
            drow["EmployeeID"] = employeeId;
            drow["Type"] = ddlType.SelectedValue.ToUpper();
            drow["Priority"] = ddlPriority.SelectedValue.ToUpper();
            drow["Date"] = CeaseFireLibrary.GenericConversion.ConvertToDateTime(txtDate.Text);
            // Remarks are trimmed but not upper-cased, unlike type and priority.
            drow["Remarks"] = txtRemarks.Text.Trim().ToString();
            drow["AssignTo"] = assignTo;
            // The counter read and the row save below both use this transaction.
            DbTransaction trans = CeaseFireLibrary.TransactionManager.CreateTransaction();
            try
            {
                // Exact match on the selected value; other types are saved without a case number
                // or status.
                if (ddlType.SelectedValue == "ISSUE")
                {
                    string uniqueString = CeaseFireLibrary.UniqueCounter.GetUniqeCounter(CeaseFireLibrary.CounterName.VOCNo, trans);
                    // An empty counter rolls back and throws, so the inner catch shows the message
                    // and nothing is saved.
                    if (string.IsNullOrEmpty(uniqueString))
                    {
                        if (trans != null && trans.Connection != null)
                            trans.Rollback();
                        throw new Exception("There is issue in generating VOC number !");
                    }
                    string caseNo;
                    // The case number joins VOC, the employee code, today's day, month and year as
                    // digits, and the counter, separated by slashes.
                    caseNo = "VOC/" + CeaseFireLibrary.SessionManager.EmployeeCode + "/" + DateTime.Now.ToString("ddMMyyy") + "/" + uniqueString;
                    drow["CaseNo"] = caseNo;
                    // A new issue starts OPEN, with its last-status fields taken from the first
                    // remarks and the creating employee.
                    drow["VOCStatusID"] = CeaseFireLibrary.PKMaster.GetVOCStatusID("OPEN");
                    drow["LastStatusRemarks"] = txtRemarks.Text.Trim().ToString();
                    drow["LastStatusDate"] = DateTime.Now;
                    drow["LastStatusUpdateBy"] = employeeId;
                    CeaseFireLibrary.TransactionManager.Save(drow, "FMS_VoiceOfCustomer", trans);
                    MessageBox.Show(Message.MessageType.Success, "VOC No.: <b>" + caseNo + " </b>is generated successfully !");
                }
                else
                {
                    CeaseFireLibrary.TransactionManager.Save(drow, "FMS_VoiceOfCustomer", trans);
                    MessageBox.Show(Message.MessageType.Success, "VOC registered successfully !");
                }
                // Committed only after the save, so a failed save never keeps a used counter
                // value.
                trans.Commit();
                ClearControl();
                SetCtrlFocus();
                GetData();
                FillGridView();
            }
            catch (Exception ex)
            {
                // The Connection check guards the rollback. Returning here skips the outer catch,
                // so the grid is not reloaded after a failed save.
                if (trans != null && trans.Connection != null)
                    trans.Rollback();
                MessageBox.Show(Message.MessageType.Error, ex.Message );
                txtDepartment.Focus();
                return;
            }
        }
        catch (Exception ex)
        {
            // Reached by failures before the transaction opens, such as a lookup; the grid is
            // reloaded and errors from that are ignored.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception) { }
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// DisableEnable(true) also enables the date box, which Page_Load disables again on the next
    /// request.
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
            txtDepartment.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message );
            txtDepartment.Focus();
        }
    }
    /// <summary>
    /// Only swaps cards; the form is already cleared from the first load or ClearControl.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            cardInput.Visible = true;
            cardList.Visible = false;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion

    #region Grid View Events

    /// <summary>
    /// Rebinds with the current search text, so pages stay within the filtered rows.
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
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtDepartment.Focus();
        }
    }

    /// <summary>
    /// Hides the second column in the header and data rows so they stay aligned.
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
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtDepartment.Focus();
        }

    }
    private void ViewRecord()
    {
        DataRow[] foundrows = vsMasterDataSet.Tables[0].Select("[VOCID]= '" + vsMasterID + "'");
        if (foundrows != null && foundrows.Length > 0)
        {
            txtDepartment.Text = foundrows[0]["Department Name"].ToString();
            ddlType.SelectedValue = foundrows[0]["Type"].ToString();
            ddlPriority.SelectedValue = foundrows[0]["Priority"].ToString();
            txtDate.Text = foundrows[0]["Date"].ToString();
            txtRemarks.Text = foundrows[0]["Remarks"].ToString();
            txtDepartment.Focus();
            SetCtrlFocus();
        }
    }
    /// <summary>
    /// Sets all entry fields, date box included, editable or not together.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        txtDepartment.Enabled = flag;
        ddlType.Enabled = flag;
        ddlPriority.Enabled = flag;
        txtRemarks.Enabled = flag;
        txtDate.Enabled = flag;
    }
    /// <summary>
    /// Works on a copy so the serial column never reaches the cache; Clone gives an empty table
    /// with the same columns as the start.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                DataTable exportTable = vsMasterDataSet.Tables[0].Clone();
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Export uses the same prefix filter as the grid, so the file matches what is
                    // shown. When a search finds nothing, the file holds the header alone, as the
                    // grid shows no rows.
                    DataRow[] foundrows = vsMasterDataSet.Tables[0].Select("[Department Name] like '" + txtSearch.Text.Replace("'", "''") + "%'");
                    if (foundrows != null && foundrows.Length > 0)
                    {
                        exportTable = foundrows.CopyToDataTable<DataRow>();
                    }
                }
                else
                {
                    exportTable = vsMasterDataSet.Tables[0].Copy();
                }
                // A new first column numbers the exported rows from 1 in order.
                exportTable.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                for (int i = 0; i < exportTable.Rows.Count; i++)
                {
                    exportTable.Rows[i]["SL#"] = i + 1;
                }
                CeaseFireLibrary.ExportToExcel.ConvertDtToExcel(exportTable, "FMS_VoiceOfCustomer", "");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Rebinds using the current search text; an empty box shows every cached entry.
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
            MessageBox.Show(Message.MessageType.Error, ex.Message );
        }
    }
    #endregion
}
