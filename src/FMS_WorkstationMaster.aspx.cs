/*
 * Runs a web page that lists, searches, exports, creates and edits workstation records and builds
 * each record's slash-separated WS code. The full list is loaded once by GetData and kept in view
 * state, so searching, paging, exporting and filling the edit form all work on that cached DataSet
 * and not on a new query. Two panels share the page: the list card and the input card, switched by
 * Card. Save and Update check the form, take a counter value inside a database transaction, write
 * the rows, commit, then reload the cache and rebind the grid. The record being edited is tracked
 * by a Guid in view state, where Guid.Empty means add mode.
 */
#region NameSpaces

using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using CeaseFireLibrary;

#endregion

public partial class FMS_WorkstationMaster : System.Web.UI.Page
{
    #region Declaration
    /// <summary>
    /// View state key for the cached workstation list, so it survives postbacks without a new
    /// database query.
    /// </summary>
    const string kMasterDataSet = "vsMasterDataSet";
    /// <summary>
    /// View state key for the WorkstationID of the record loaded for editing.
    /// </summary>
    const string kMasterID = "vsMasterID";
    #endregion

    #region Properties

    /// <summary>
    /// Id of the record being edited, rebuilt from its stored text form; Guid.Empty when nothing is
    /// stored, which btnUpdate_Click treats as no selection.
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            if (ViewState[kMasterID] != null)
            {
                return new Guid(ViewState[kMasterID].ToString());
            }
            return Guid.Empty;
        }
        set { ViewState[kMasterID] = value; }
    }

    /// <summary>
    /// Cached result of InformationManager.GetWorkstationMaster; null until GetData succeeds, so
    /// every reader checks for null or for an empty table first.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (ViewState[kMasterDataSet] != null)
            {
                return ViewState[kMasterDataSet] as DataSet;
            }
            return null;
        }
        set { ViewState[kMasterDataSet] = value; }
    }
    #endregion

    #region Control Events
    /// <summary>
    /// Every request needs a company name in session or is sent to the login page; setup below runs
    /// only on the first request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (String.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // Called on every request, before the first-load block, so the Enter-key chain matches
            // whichever button is visible.
            SetCtrlFocus();
            this.MessageBox.Visible = false;
            // Month and year items are added only here; on postbacks the lists keep their items,
            // so rebinding them would add duplicates.
            if (!Page.IsPostBack)
            {
                string menuName = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(menuName))
                {
                    lblheader.Text = menuName;
                }
                // Starts on the list card, with the code box read-only and the form in add mode.
                Card(true);
                GetData();
                FillGridView();
                BindMonth();
                BindYear();
                txtWSCode.Enabled = false;
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                trActive.Visible = false;
                txtBranchName.Focus();
            }

        }
        catch (Exception ex)
        {
            this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
        }
    }

    /// <summary>
    /// Fills the year list with the last ten years plus the current one: for current year Y it
    /// holds Y-10 through Y, eleven entries.
    /// </summary>
    private void BindYear()
    {
        List<int> years = new List<int>();

        int currentYear = DateTime.Now.Year;
        for (int year = currentYear - 10; year <= currentYear; year++)
        {
            years.Add(year);
        }

        ddlYear.DataSource = years;
        ddlYear.DataBind();

        // Select current year by default
        ddlYear.SelectedIndex = ddlYear.Items.IndexOf(
            ddlYear.Items.FindByText(currentYear.ToString()));
    }
    /// <summary>
    /// Adds twelve items whose text is the upper-case month name and whose value is the month
    /// number without a leading zero, as in "MARCH" and "3", then selects the current month.
    /// </summary>
    private void BindMonth()
    {
        for (int i = 1; i <= 12; i++)
        {
            // Year 1900 only gives a valid date from which to format the month name.
            DateTime date = new DateTime(1900, i, 1);

            ddlMonth.Items.Add(new ListItem(
                date.ToString("MMMM").ToUpper(),  // JANUARY
                i.ToString().ToUpper()            // 1
            ));
        }
        ddlMonth.SelectedValue = DateTime.Today.Month.ToString().ToUpper();
    }
    /// <summary>
    /// true shows the list card and hides the input card; false does the reverse.
    /// </summary>
    private void Card(bool flag)
    {
        try
        {
            this.cardInput.Visible = !flag;
            this.cardList.Visible = flag;
        }
        catch (Exception ex)
        {

            this.MessageBox.Show(Message.MessageType.ERROR, ex.ToString());
        }

    }
    /// <summary>
    /// Replaces the view state cache with a fresh list; on failure the old cache stays and the
    /// error is shown.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetWorkstationMaster();
        }
        catch (Exception ex)
        {
            this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
        }
    }
    /// <summary>
    /// Binds the grid from the cache in one of three ways: rows matching the search text, all rows,
    /// or nothing when the cache is missing or empty or no row matches. The export link is shown
    /// only when rows are bound.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // The search text is escaped so that %, *, brackets and quotes match literally
                    // inside the LIKE filter.
                    string searchText = EscapeLikeValue(txtSearch.Text);
                    // A substring match on either WS Code or Branch Name; these are display column
                    // names from the cached list, not table fields.
                    DataRow[] drarr = vsMasterDataSet.Tables[0].Select("[WS Code] like'%" + searchText + "%' or [Branch Name] like'%" + searchText + "%'");
                    if (drarr != null && drarr.Length > 0)
                    {
                        grdMasterView.DataSource = drarr.CopyToDataTable();
                        this.grdMasterView.DataBind();
                        lnkExport.Visible = true;
                    }
                    else
                    {
                        grdMasterView.DataSource = null;
                        this.grdMasterView.DataBind();
                        lnkExport.Visible = false;
                    }
                }
                else
                {
                    // Binding the whole DataSet makes the grid show its first table.
                    grdMasterView.DataSource = vsMasterDataSet;
                    this.grdMasterView.DataBind();
                    lnkExport.Visible = true;
                }

            }
            else
            {
                grdMasterView.DataSource = null;
                this.grdMasterView.DataBind();
                lnkExport.Visible = false;
            }
        }
        catch (Exception ex)
        {
            this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
        }
    }
    /// <summary>
    /// Wires Enter-key moves through the form: branch, asset, month, year, area, sub area, remarks,
    /// then Save in add mode, or the active checkbox and then Update in edit mode. It depends on
    /// htmlSave.Visible, so it is called again after each change between add and edit mode.
    /// </summary>
    private void SetCtrlFocus()
    {
        EnterKeyHelper.AddAttributesTxtBoxToddlist(txtBranchName, this.ddlAsset);
        EnterKeyHelper.AddAttributesddlToddl(this.ddlAsset, this.ddlMonth);
        EnterKeyHelper.AddAttributesddlToddl(this.ddlMonth, this.ddlYear);
        EnterKeyHelper.AddAttributesddlistToTxtBox(this.ddlYear, this.txtAreaName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(this.txtAreaName, txtSubAreaName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(this.txtSubAreaName, txtRemarks);

        if (htmlSave.Visible)
        {
            EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtRemarks, htmlSave);
        }
        else
        {
            EnterKeyHelper.AddAttributesTxtBoxToChkBox(txtRemarks, chkIsActive);
            EnterKeyHelper.AddAttributesChkBoxToHtmlButton(chkIsActive, htmlUpdate);
        }
        // Enter in the search box presses the search button.
        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);

    }

    /// <summary>
    /// Returns the form to add mode and empties the text boxes, including the WS code box; the
    /// dropdowns keep their selections.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        trActive.Visible = false;
        htmlSave.Visible = true;
        // Clearing the id puts the page back in add mode, so Update will refuse to run.
        vsMasterID = Guid.Empty;
        txtBranchName.Text = string.Empty;
        txtAreaName.Text = string.Empty;
        txtSubAreaName.Text = string.Empty;
        txtWSCode.Text = string.Empty;
        txtRemarks.Text = string.Empty;

        txtBranchName.Focus();
    }
    /// <summary>
    /// Checks the form, builds a new master row and a matching allocation row, and saves both in
    /// one transaction together with the counter that ends the WS code.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // An Empty id means the branch text gives no known office, which is the branch-name
            // check.
            Guid OfficeID = PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            if (OfficeID == Guid.Empty)
            {
                this.MessageBox.Show(Message.MessageType.ERROR, "Please Enter Branch Name !");
                txtBranchName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtAreaName.Text))
            {
                this.MessageBox.Show(Message.MessageType.ERROR, "Please Enter Area Name !");
                txtAreaName.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtSubAreaName.Text))
            {
                this.MessageBox.Show(Message.MessageType.ERROR, "Please Enter Sub Area Name !");
                txtSubAreaName.Focus();
                return;
            }
            // Remarks may be left empty but may not pass 500 characters.
            if (!string.IsNullOrEmpty(txtRemarks.Text) && txtRemarks.Text.Length > 500)
            {
                this.MessageBox.Show(Message.MessageType.ERROR, "Only 500 character allowed !");
                txtRemarks.Focus();
                return;
            }

            /*********************         Autho Generate code          **********************/
            string branchCode = Helper.GetCode(txtBranchName.Text);
            string assetCode = null;

            // The asset part of the code is "LL" for LAND LORD and "O" for any other choice.
            if (ddlAsset.SelectedValue.ToUpper() == "LAND LORD")
            {
                assetCode = "LL";
            }
            else
            {
                assetCode = "O";
            }

            Guid wSID = Guid.NewGuid();
            DataRow dr = TransactionManager.CreateDataRow("FMS_WorkstationMaster");
            dr["WorkstationID"] = wSID;
            dr["OfficeID"] = OfficeID;
            dr["Asset"] = ddlAsset.SelectedValue.ToUpper();
            dr["Month"] = ddlMonth.SelectedValue.ToUpper();
            dr["Year"] = ddlYear.SelectedValue.ToUpper();
            dr["AreaName"] = txtAreaName.Text.Trim().ToUpper();
            dr["SubAreaName"] = txtSubAreaName.Text.Trim().ToUpper();
            dr["Remarks"] = txtRemarks.Text.Trim().ToUpper();
            dr["IsActive"] = true;


            // The allocation row links the new workstation to its office with no date and no
            // employee.
            DataRow dr1 = TransactionManager.CreateDataRow("FMS_WorkstationAllocation");
            dr1["WorkstationAllocationID"] = System.Guid.NewGuid();
            dr1["AllocationDate"] = DBNull.Value;
            dr1["OfficeID"] = OfficeID;
            dr1["WorkstationID"] = wSID;
            dr1["EmployeeID"] = DBNull.Value;

            // The counter, both inserts and the commit share this one transaction, so a failure
            // anywhere rolls all of them back together.
            DbTransaction trans = TransactionManager.CreateTransaction();
            try
            {
                // An empty counter value aborts the save; the Connection check in the catch below
                // keeps it from rolling back a transaction that has already ended, for providers
                // that clear Connection when a transaction ends.
                string uniqueCounter = UniqueCounter.GetUniqeCounter(CounterName.FMS, trans);
                if (string.IsNullOrEmpty(uniqueCounter))
                {
                    if (trans != null)
                    {
                        if (trans.Connection != null) trans.Rollback();
                    }
                    throw new Exception("There is issue in generating ws code !");
                }

                // Joins the parts with slashes: branch code B1, LAND LORD, area "north", sub area
                // "gate", month 3, year Y and counter C give "B1/LL/NORTH/GATE/3/Y/C".
                string workstationCode = branchCode + "/" + assetCode + "/" + txtAreaName.Text.Trim().ToUpper() + "/" 
                    + txtSubAreaName.Text.Trim().ToUpper() + "/" + ddlMonth.SelectedValue.Trim().ToUpper() + "/" + ddlYear.SelectedValue.Trim().ToUpper()
                    + "/" + uniqueCounter;
                dr["WSCode"] = workstationCode;
                TransactionManager.Save(dr, "FMS_WorkstationMaster", trans);
                TransactionManager.Save(dr1, "FMS_WorkstationAllocation", trans);
                trans.Commit();
                this.MessageBox.Show(Message.MessageType.SUCCESS, "WS code:" + workstationCode + " is generted !");
                // ClearControl empties the code box, so the new code is written into it only
                // afterwards; the input card stays open for the next entry.
                ClearControl();
                SetCtrlFocus();
                GetData();
                txtWSCode.Text = workstationCode;

                FillGridView();
            }
            catch (Exception ex)
            {
                if (trans != null)
                {
                    if (trans.Connection != null) trans.Rollback();
                }
                this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
            }

        }
        catch (Exception ex)
        {
            // Refreshes the grid after an error outside the transaction; refresh errors are
            // ignored so the original message is the one shown.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception)
            {
            }
            this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
        }
    }
    /// <summary>
    /// Saves edits to the record chosen with lnkUpdate_Click. It runs the same checks as Save,
    /// loads the stored master row, overwrites its fields and writes it back in a transaction. The
    /// allocation row is left as it is.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            // vsMasterID is set only by lnkUpdate_Click; after ClearControl or before any choice
            // it is Empty.
            if (vsMasterID == Guid.Empty)
            {
                this.MessageBox.Show(Message.MessageType.ERROR, "Please select the record !");
                txtBranchName.Focus();
                return;
            }

            Guid OfficeID = PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            if (OfficeID == Guid.Empty)
            {
                this.MessageBox.Show(Message.MessageType.ERROR, "Please Enter Branch Name !");
                txtBranchName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtAreaName.Text))
            {
                this.MessageBox.Show(Message.MessageType.ERROR, "Please Enter Area Name !");
                txtAreaName.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtSubAreaName.Text))
            {
                this.MessageBox.Show(Message.MessageType.ERROR, "Please Enter Sub Area Name !");
                txtSubAreaName.Focus();
                return;
            }
              if (!string.IsNullOrEmpty(txtRemarks.Text) && txtRemarks.Text.Length > 500)
            {
                this.MessageBox.Show(Message.MessageType.ERROR, "Only 500 character allowed !");
                txtRemarks.Focus();
                return;
            }

            /*********************         Autho Generate code          **********************/
            string branchCode = Helper.GetCode(txtBranchName.Text);
            string assetCode = null;

            if (ddlAsset.SelectedValue.ToUpper() == "LAND LORD")
            {
                assetCode = "LL";
            }
            else
            {
                assetCode = "O";
            }

            // Starts from the stored row so that columns not set below keep their values.
            DataRow dr = InformationManager.GetDataRow("FMS_WorkstationMaster", "WorkstationID", vsMasterID.ToString());
            dr["WorkstationID"] = vsMasterID;
            dr["OfficeID"] = OfficeID;
            dr["Asset"] = ddlAsset.SelectedValue.ToUpper();
            dr["Month"] = ddlMonth.SelectedValue.ToUpper();
            dr["Year"] = ddlYear.SelectedValue.ToUpper();
            dr["AreaName"] = txtAreaName.Text.Trim().ToUpper();
            dr["SubAreaName"] = txtSubAreaName.Text.Trim().ToUpper();
            dr["Remarks"] = txtRemarks.Text.Trim().ToUpper();
            // Unlike Save, the active flag comes from the checkbox shown in edit mode.
            dr["IsActive"] = chkIsActive.Checked;

            DbTransaction trans = TransactionManager.CreateTransaction();

            try
            {
                // A new counter value is taken on each update, so the last part of the WS code
                // changes even when the other fields do not.
                string uniqueCounter = UniqueCounter.GetUniqeCounter(CounterName.FMS, trans);
                if (string.IsNullOrEmpty(uniqueCounter))
                {
                    if (trans != null)
                    {
                        if (trans.Connection != null) trans.Rollback();
                    }
                    throw new Exception("There is issue in generating ws code !");
                }

                string workstationCode = branchCode + "/" + assetCode + "/" + txtAreaName.Text.Trim().ToUpper() + "/" + txtSubAreaName.Text.Trim().ToUpper()
                    + "/" + ddlMonth.SelectedValue.Trim().ToUpper() + "/" + ddlYear.SelectedValue.Trim().ToUpper()
                    + "/" + uniqueCounter;
                dr["WSCode"] = workstationCode;
                TransactionManager.Update(dr, "FMS_WorkstationMaster", trans);
                trans.Commit();
                this.MessageBox.Show(Message.MessageType.SUCCESS, "Update WS code:" + workstationCode + " is generted !");
                ClearControl();
                SetCtrlFocus();
                GetData();
                txtWSCode.Text = workstationCode;

                FillGridView();
                // After a successful update the page returns to the list card with the search box
                // in focus.
                Card(true);
                txtSearch.Focus();
            }
            catch (Exception ex)
            {
                if (trans != null)
                {
                    if (trans.Connection != null) trans.Rollback();
                }
                this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
                txtBranchName.Focus();
            }

        }
        catch (Exception ex)
        {
            this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
            txtBranchName.Focus();
        }
    }
    /// <summary>
    /// Drops any edit in progress, returns to add mode and shows the list card; SetCtrlFocus runs
    /// after ClearControl so the chain ends at Save again.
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
        catch (Exception ex)
        {
            this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
            txtBranchName.Focus();
        }
    }

    /// <summary>
    /// Opens the input card without clearing the form.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            this.Card(false);
        }
        catch (Exception ex)
        {
            this.MessageBox.Show(Message.MessageType.ERROR, ex.ToString());
        }
    }

    /// <summary>
    /// The link's CommandArgument carries the WorkstationID; the form is filled from the cached
    /// list and switched to edit mode with the Update button and active checkbox shown.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lnk = sender as LinkButton;
            vsMasterID = GenericConversion.ConvertToGUID(lnk.CommandArgument);
            ViewRecord();
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            trActive.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            Card(false);
            txtBranchName.Focus();
        }
        catch (Exception ex)
        {
            this.MessageBox.Show(Message.MessageType.ERROR, ex.ToString());
        }
    }

    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            if (e.CommandName.ToUpper() == "VIEW" || e.CommandName.ToUpper() == "DELETE" || e.CommandName.ToUpper() == "EDIT" || e.CommandName.ToUpper() == "UPDATE")
            {
                string masterName = ((LinkButton)e.CommandSource).Text;
            }
        }
        catch (Exception ex)
        {
            this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
            txtBranchName.Focus();
        }
    }
    protected void grdMasterView_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

    }
  
    #endregion

    #region Methods & Functions

    /// <summary>
    /// Rebinds through FillGridView, so the current search filter still applies on the new page.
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
            this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
            txtBranchName.Focus();
        }
    }
    /// <summary>
    /// Hides the third cell in header and data rows; its data stays bound but is not shown.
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
        catch (Exception ex)
        {
            this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
            txtBranchName.Focus();
        }
    }
    /// <summary>
    /// Copies the first cached row whose WorkstationID matches vsMasterID into the form; when no
    /// row matches, the form keeps its values.
    /// </summary>
    private void ViewRecord()
    {
        try
        {
            // The Guid's text form is used inside the filter string; WorkstationID is compared as
            // a quoted string literal.
            DataRow[] drArr = vsMasterDataSet.Tables[0].Select("[WorkstationID]= '" + vsMasterID + "'");
            if (drArr != null && drArr.Length > 0)
            {
                txtBranchName.Text = drArr[0]["Branch Name"].ToString();
                // Setting SelectedValue to a value missing from the list throws, for example a
                // Year more than ten years back; the catch then shows the exception text.
                ddlAsset.SelectedValue = drArr[0]["Asset"].ToString();
                ddlMonth.SelectedValue = drArr[0]["Month"].ToString();
                ddlYear.SelectedValue = drArr[0]["Year"].ToString();
                txtAreaName.Text = drArr[0]["Area Name"].ToString();
                txtSubAreaName.Text = drArr[0]["Sub Area Name"].ToString();
                txtWSCode.Text = drArr[0]["WS Code"].ToString();
                txtRemarks.Text = drArr[0]["Remarks"].ToString();

                // The cached list holds the active state as text, and only "YES" in any case
                // counts as active.
                if (drArr[0]["Active"].ToString().ToUpper() == "YES")
                {
                    chkIsActive.Checked = true;
                }
                else
                {
                    chkIsActive.Checked = false;
                }
                txtBranchName.Focus();
                SetCtrlFocus();
            }
        }
        catch (Exception ex)
        {
            this.MessageBox.Show(Message.MessageType.ERROR, ex.ToString());
        }
    }
    /// <summary>
    /// Sets the enabled state of the four editable text boxes and the active checkbox together.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        txtBranchName.Enabled = flag;
        txtAreaName.Enabled = flag;
        txtSubAreaName.Enabled = flag;
        txtRemarks.Enabled = flag;
        chkIsActive.Enabled = flag;

    }
    /// <summary>
    /// Escapes text for a DataTable LIKE filter: *, %, [ and ] are each wrapped in brackets, and a
    /// single quote is doubled. For example "50%" becomes "50[%]" and "O'Neil" becomes "O''Neil".
    /// </summary>
    private static string EscapeLikeValue(string value)
    {
        StringBuilder escaped = new StringBuilder();
        foreach (char c in value)
        {
            if (c == '*' || c == '%' || c == '[' || c == ']')
                escaped.Append('[').Append(c).Append(']');
            else if (c == '\'')
                escaped.Append("''");
            else
                escaped.Append(c);
        }
        return escaped.ToString();
    }
     /// <summary>
     /// Exports the same rows the search would show, with a serial number column added in front.
     /// </summary>
     protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                // Clone copies only the columns, so a search with no matches exports just the
                // headings.
                DataTable exporttable = vsMasterDataSet.Tables[0].Clone();

                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    string searchText = EscapeLikeValue(txtSearch.Text);
                    DataRow[] drSearchArr = vsMasterDataSet.Tables[0].Select("[WS Code] like'%" + searchText + "%' or [Branch Name] like'%" + searchText + "%'");
                    if (drSearchArr != null && drSearchArr.Length > 0)
                    {
                        exporttable = drSearchArr.CopyToDataTable();
                    }
                }
                else
                {
                    exporttable = vsMasterDataSet.Tables[0].Copy();
                }
                // SL# is put first and numbered from 1 in row order.
                exporttable.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                for (int i = 0; i < exporttable.Rows.Count; i++)
                {
                    exporttable.Rows[i]["SL#"] = (i + 1);
                }
                ExportToExcel.ConvertDtToExcel(exporttable, "FMS_WorkstationMaster", "");
            }
        }
        catch (Exception ex)
        {
            this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
        }
    }
    /// <summary>
    /// Filters the cached list again with the current search text; no new database query is made.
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

            this.MessageBox.Show(Message.MessageType.ERROR, ex.Message);
        }

    }
    #endregion
}
