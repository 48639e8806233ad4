/*
 * Lists workstation allocations (which employee holds which workstation in which branch) and lets
 * the user add, edit, search and export them. The full list is loaded once into a DataSet kept in
 * ViewState. Grid binding, search, paging, editing and export all read from that copy, and GetData
 * reloads it after each save. The page switches between a list card and an input card. Save and
 * Update check the branch, the employee, duplicate allocations, the workstation code and a date
 * that must be today before they write a row.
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
public partial class FMS_WorkstationAllocation : System.Web.UI.Page
{
    #region ViewState

    /// <summary>
    /// These are the ViewState keys behind the two properties below.
    /// </summary>
    private const string kMasterDataSet = "vsMasterDataSet";
    private const string kMasterID = "vsMasterID";

    /// <summary>
    /// Holds the ID of the allocation being edited; Guid.Empty means no record is selected. It is
    /// kept as a string in ViewState so it survives postbacks.
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            if (this.ViewState[kMasterID] != null)
            {
                return new Guid(this.ViewState[kMasterID].ToString());
            }
            return Guid.Empty;
        }
        set { this.ViewState[kMasterID] = value; }
    }

    /// <summary>
    /// Holds the whole allocation list in ViewState, so it goes out with the page and comes back on
    /// every round trip; it stays null until GetData succeeds.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (this.ViewState[kMasterDataSet] != null)
            {
                return this.ViewState[kMasterDataSet] as DataSet;
            }
            return null;
        }
        set { this.ViewState[kMasterDataSet] = value; }
    }

    #endregion

    #region Events

    /// <summary>
    /// On the first load it shows the list card, loads and binds the data, and sets the date to
    /// today. Save and Update later require that date to be today.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }

            SetCtrlFocus();
            MessageBox.Visible = false;

            if (!this.Page.IsPostBack)
            {
                string menuName = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(menuName))
                {
                    lblheader.Text = menuName;
                }

                cardInput.Visible = false;
                cardList.Visible = true;

                GetData();
                FillGridView();
                htmlUpdate.Visible = true;
                txtDate.Text = DateTime.Now.ToString("dd/MM/yyyy");

                txtSearch.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.Message);
        }
    }

    /// <summary>
    /// The result depends on the user's office, employee and head-office flag. If the call fails,
    /// an error is shown and the previous DataSet is kept.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetWorkstationAllocation(SessionManager.OfficeID, SessionManager.EmployeeID, SessionManager.IsHeadOffice);
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.Message);
        }
    }

    /// <summary>
    /// Binds one of three things: the rows matching txtSearch, the whole DataSet, or nothing. The
    /// export link is shown only when there are rows to export.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Matches the search text anywhere in WS Code or Branch Name. Single quotes
                    // are doubled for DataTable expression syntax, so O'Neil is sent as O''Neil.
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[WS Code] like'%" + txtSearch.Text.Replace("'", "''") + "%' or [Branch Name] like'%" + txtSearch.Text.Replace("'", "''") + "%'");
                    // The length check is needed because CopyToDataTable throws on an empty array.
                    if (dr != null && dr.Length > 0)
                    {
                        grdMasterView.DataSource = dr.CopyToDataTable();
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
                    // Binding the DataSet shows its first table.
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
            MessageBox.Show(Message.MessageType.error, ex.Message);
        }
    }

    /// <summary>
    /// Enter moves from branch to WS code, then to employee, then to the Update button; Enter in
    /// the search box clicks Search.
    /// </summary>
    private void SetCtrlFocus()
    {
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBranchName, txtWSCode);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtWSCode, txtEmployeeName);
        EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtEmployeeName, htmlUpdate);

        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }

    /// <summary>
    /// Resets vsMasterID to empty, so an Update after this fails until a row is picked again with
    /// lnkUpdate.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = true;
        vsMasterID = Guid.Empty;
        txtBranchName.Text = string.Empty;
        txtWSCode.Text = string.Empty;
        txtEmployeeName.Text = string.Empty;
        txtDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
        txtBranchName.Focus();
    }
    #endregion

    #region Button Event
    /// <summary>
    /// Each name lookup uses Helper.GetCode of the text box. An unknown branch, employee or
    /// workstation gives Guid.Empty and stops the save with a message.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            Guid OfficeID = PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            if (OfficeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.error, "Please Check Branch Name !");
                txtBranchName.Focus();
                return;
            }

            Guid EmployeeID = PKMaster.GetEmployeeID(Helper.GetCode(txtEmployeeName.Text));
            if (EmployeeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.error, "Please Check Employee Name !");
                txtEmployeeName.Focus();
                return;
            }

            // An employee who already has an allocation is rejected, so this path gives each
            // employee at most one allocation.
            if (TransactionManager.IsEmployeeExistsIn_WSA(EmployeeID))
            {
                MessageBox.Show(Message.MessageType.error, "Employee Already Exists !");
                txtEmployeeName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtWSCode.Text))
            {
                MessageBox.Show(Message.MessageType.error, "Please Check WS Code !");
                txtWSCode.Focus();
                return;
            }

            // The workstation is looked up within the chosen office, so a WS code from another
            // branch gives Guid.Empty.
            Guid WSID = PKMaster.GetWorkstationID(OfficeID, Helper.GetCode(txtWSCode.Text));
            if (WSID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.error, "Please Check WS Code !");
                txtWSCode.Focus();
                return;
            }

            DateTime Date = GenericConversion.ConvertToDateTime(txtDate.Text);
            // Only today's date is accepted; for example, yesterday's date is rejected even if it
            // parses.
            if (Date.Date != DateTime.Now.Date)
            {
                MessageBox.Show(Message.MessageType.error, "Please Check Date !");
                txtWSCode.Focus();
                return;
            }
            DataRow drNew = TransactionManager.CreateDataRow("FMS_WorkstationAllocation");
            drNew["WorkstationAllocationID"] = Guid.NewGuid();
            drNew["AllocationDate"] = Date;
            drNew["OfficeID"] = OfficeID;
            drNew["WorkstationID"] = WSID;
            drNew["EmployeeID"] = EmployeeID;

            TransactionManager.Save(drNew, "FMS_WorkstationAllocation");
            MessageBox.Show(Message.MessageType.success, "Record added successfully !");

            ClearControl();
            SetCtrlFocus();
            // Reloads from the database and rebinds, so the grid shows the new row under the
            // current search.
            GetData();
            FillGridView();

            txtBranchName.Focus();
        }
        catch (Exception ex)
        {
            // Refreshes the grid after a failure; any second error is ignored so the user sees the
            // original message.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception) { }

            MessageBox.Show(Message.MessageType.error, ex.Message);
            txtBranchName.Focus();
        }
    }

    /// <summary>
    /// Needs a record picked through lnkUpdate first. The employee lookup result is checked for
    /// Guid.Empty only later, after the duplicate check has already used it.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.error, "Please select the record !");
                txtBranchName.Focus();
                return;
            }

            Guid OfficeID = PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            if (OfficeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.error, "Please Check Branch Name !");
                txtBranchName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtEmployeeName.Text))
            {
                MessageBox.Show(Message.MessageType.error, "Please Check Employee Name !");
                txtEmployeeName.Focus();
                return;
            }

            Guid EmployeeID = PKMaster.GetEmployeeID(Helper.GetCode(txtEmployeeName.Text));
            if (TransactionManager.IsEmployeeExistsIn_WSA(EmployeeID))
            {
                MessageBox.Show(Message.MessageType.error, "Employee Already Exists !");
                txtEmployeeName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtWSCode.Text))
            {
                MessageBox.Show(Message.MessageType.error, "Please Check WS Code !");
                txtWSCode.Focus();
                return;
            }

            Guid WSID = PKMaster.GetWorkstationID(OfficeID, Helper.GetCode(txtWSCode.Text));
            if (WSID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.error, "Please Check WS Code !");
                txtWSCode.Focus();
                return;
            }

            DateTime Date = GenericConversion.ConvertToDateTime(txtDate.Text);
            if (Date.Date != DateTime.Now.Date)
            {
                MessageBox.Show(Message.MessageType.error, "Please Check Date !");
                txtWSCode.Focus();
                return;
            }

            // Loads the row to edit fresh from the table by its key, not from the ViewState copy,
            // then sets the checked values on it.
            DataRow drEdit = InformationManager.GetDataRow("FMS_WorkstationAllocation", "WorkstationAllocationID", vsMasterID.ToString());
            drEdit["AllocationDate"] = Date;
            drEdit["OfficeID"] = OfficeID;
            drEdit["WorkstationID"] = WSID;
            // An unknown employee ends the update here, before anything is written.
            if (EmployeeID != Guid.Empty)
            {
                drEdit["EmployeeID"] = EmployeeID;
            }
            else
            {
                MessageBox.Show(Message.MessageType.error, "Please Check Employee Name !");
                txtEmployeeName.Focus();
                return;
            }
            TransactionManager.Update(drEdit, "FMS_WorkstationAllocation");
            MessageBox.Show(Message.MessageType.success, "Record updated successfully !");

            ClearControl();
            SetCtrlFocus();
            // Turns the branch and WS fields back on, since lnkUpdate turned them off for editing.
            DisableEnable(true);
            GetData();
            FillGridView();
            cardInput.Visible = false;
            cardList.Visible = true;
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.Message);
            txtBranchName.Focus();
        }
    }

    /// <summary>
    /// Goes back to the list without saving; ClearControl also drops the selected record ID.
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
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.Message);
            txtBranchName.Focus();
        }
    }

    /// <summary>
    /// Only swaps the cards; the fields keep whatever ClearControl or Page_Load last set.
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
            MessageBox.Show(Message.MessageType.error, ex.ToString());
        }
    }
    #endregion
    #region LinkButton event
    /// <summary>
    /// Only head-office users may edit. CommandArgument carries the allocation ID, and branch and
    /// WS code are turned off, so only the employee can be changed in the form.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (!SessionManager.IsHeadOffice)
            {
                MessageBox.Show(Message.MessageType.error, "Please Contact to Head Office!");
                return;
            }
            LinkButton link = sender as LinkButton;
            vsMasterID = GenericConversion.ConvertToGUID(link.CommandArgument);
            ViewRecord();
            SetCtrlFocus();
            DisableEnable(false);
            cardInput.Visible = true;
            cardList.Visible = false;
            txtEmployeeName.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.ToString());
        }
    }
    #endregion

    #region GridView event
    /// <summary>
    /// FillGridView applies the search filter again, so paging stays within the current search
    /// results.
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
            MessageBox.Show(Message.MessageType.error, ex.Message);
            txtBranchName.Focus();
        }
    }

    /// <summary>
    /// Hides the second cell of header and data rows as each row is created.
    /// </summary>
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Cells[1].Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.Message);
            txtBranchName.Focus();
        }
    }
    #endregion

    #region Helper
    /// <summary>
    /// Fills branch, WS code and employee from the ViewState copy for the selected ID; the date box
    /// keeps its current value.
    /// </summary>
    private void ViewRecord()
    {
        try
        {
            DataRow[] rows = vsMasterDataSet.Tables[0].Select("[WorkstationAllocationID]= '" + vsMasterID + "'");
            if (rows != null && rows.Length > 0)
            {
                txtBranchName.Text = rows[0]["Branch Name"].ToString();
                txtWSCode.Text = rows[0]["WS Code"].ToString();
                txtEmployeeName.Text = rows[0]["Employee Name"].ToString();

                txtBranchName.Focus();
                SetCtrlFocus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.ToString());
        }
    }

    /// <summary>
    /// true turns the branch and WS code boxes on for adding; false turns them off for editing.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        txtBranchName.Enabled = flag;
        txtWSCode.Enabled = flag;
    }
    #endregion

    #region Export to Excel
    /// <summary>
    /// Clone copies only the columns, so a search with no matches exports just the column headers.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                DataTable dt = vsMasterDataSet.Tables[0].Clone();

                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[WS Code] like'%" + txtSearch.Text.Replace("'", "''") + "%' or [Branch Name] like'%" + txtSearch.Text.Replace("'", "''") + "%'");
                    if (dr != null && dr.Length > 0)
                    {
                        dt = dr.CopyToDataTable();
                    }
                }
                else
                {
                    dt = vsMasterDataSet.Tables[0].Copy();
                }
                // Adds a serial column in first position; for example, three rows get 1, 2 and 3.
                DataColumn dc = dt.Columns.Add("SL#", typeof(int));
                dc.SetOrdinal(0);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["SL#"] = i + 1;
                }
                ExportToExcel.ConvertDtToExcel(dt, "WorkstationLocation", "");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.Message);
        }
    }
    #endregion
    #region Search
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.Message);
        }
    }
    #endregion

    /// <summary>
    /// Gets the summary fresh for the user's office and employee instead of using the ViewState
    /// list, then numbers the rows in a leading SL# column before export.
    /// </summary>
    protected void lnkExportSummary_Click(object sender, EventArgs e)
    {
        try
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            ds = InformationManager.GetWSSummary(SessionManager.OfficeID, SessionManager.EmployeeID);

            if (ds.Tables.Count > 0 && ds.Tables[0] != null)
            {
                dt = ds.Tables[0];

                DataColumn dc = dt.Columns.Add("SL#", typeof(int));
                dc.SetOrdinal(0);

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["SL#"] = i + 1;
                }
                ExportToExcel.ConvertDtToExcel(dt, "WSSummary", "");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.ToString());
        }
    }
    #region End of Code

    #endregion
}
