/*
 * Maintains the list of complaint handlers, each of which ties a department and an employee to an
 * email address and a mobile number. On the first request the whole handler list is read into view
 * state and bound to the grid. Later postbacks filter that cached copy by department-name prefix
 * instead of reading it again. The page switches between a list card and an input card. Add opens
 * the form for saving a new handler, while a grid row's link loads that row from the cache, stores
 * its key in view state and switches the form to update mode with the active checkbox shown; every
 * successful save or update reloads the cache and rebinds the grid.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class FMS_ComplaintHandelers : System.Web.UI.Page
{
    #region Page Level Variable / Property
    /// <summary>
    /// View state key for the cached handler DataSet, which lets the grid be rebound and filtered
    /// on postbacks without another database read.
    /// </summary>
    private const String kMasterDataSet = "vsMasterDataSet";
    /// <summary>
    /// Key of the handler being edited. Guid.Empty means no record is selected: btnUpdate_Click
    /// refuses to run in that case, and ClearControl puts it back. The getter rebuilds the Guid
    /// from the stored value's text.
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            if (this.ViewState[kMasterID] != null)
                return new Guid(this.ViewState[kMasterID].ToString());
            else
                return Guid.Empty;
        }
        set
        {
            this.ViewState[kMasterID] = value;
        }
    }
    private const String kMasterID = "vsMasterID";

    /// <summary>
    /// Cached handler list. The getter returns null when nothing has been stored, and FillGridView,
    /// paging and export each test for that before touching the tables.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (this.ViewState[kMasterDataSet] != null)
                return this.ViewState[kMasterDataSet] as DataSet;
            else
                return null;
        }
        set
        {
            this.ViewState[kMasterDataSet] = value;
        }
    }
    #endregion

    #region Page Events
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A session without a company name is sent to the login page before any other work is
            // done.
            if (String.IsNullOrEmpty(CeaseFireLibrary.SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }

            SetCtrlFocus();
            // The message box is hidden at the start of every request, so a message only shows on
            // the request that raised it.
            MessageBox.Visible = false;

            // Header text, panel state and the first data load happen once; postbacks rely on view
            // state for all of them.
            if (Page.IsPostBack == false)
            {
                //To Set Menu Name
                string ScreenName = CeaseFireLibrary.Helper.GetMenuName("FMS MANAGEMENT");
                if (String.IsNullOrEmpty(ScreenName) == false)
                    lblheader.Text = ScreenName;
                //To Set Menu Name

                //Hide Panels
                cardInput.Visible = false;
                cardList.Visible = true;
                //Hide Panels               
                GetData();
                FillGridView();

                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                trActive.Visible = false;
                txtDepartment.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion

    #region WorkAreaControlPad Events / Functions
    /// <summary>
    /// Replaces the cache with a fresh read. If the read throws, the error is shown and the
    /// previous cache stays in view state.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = CeaseFireLibrary.InformationManager.GetComplaintHandlers();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Binds the grid from the cache and shows the export link only when rows are bound. With
    /// search text, only rows whose Department Name starts with it are shown; for example "Acc"
    /// keeps "Accounts" and drops "Admin". An empty cache or no match binds an empty grid.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // The search text goes through EscapeLikeValue before it is placed between
                    // quotes, and the trailing % turns the expression into a prefix match.
                    DataRow[] Findrows = vsMasterDataSet.Tables[0].Select("[Department Name] like '" + CeaseFireLibrary.Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (Findrows != null && Findrows.Length > 0)
                    {
                        // CopyToDataTable throws on an empty array, which the length check above
                        // rules out; the empty case is bound as null instead.
                        grdMasterView.DataSource = Findrows.CopyToDataTable();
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
                    // The whole DataSet is bound, so the grid shows its first table.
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
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }      
    /// <summary>
    /// Wires Enter to move from department to employee, email and mobile. In add mode Enter on
    /// mobile fires Save. In edit mode it goes to the active checkbox and then Update. The branch
    /// depends on htmlSave.Visible, so callers switch the buttons before calling this.
    /// </summary>
    private void SetCtrlFocus()
    {
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtDepartment, txtEmployeeName);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtEmployeeName, txtEmailID);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtEmailID, txtMobile);

        if (htmlSave.Visible)
        {
            CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtMobile, htmlSave);
        }
        else
        {
            CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToChkBox(txtMobile, chkIsActive);
            CeaseFireLibrary.EnterKeyHelper.AddAttributesChkBoxToHtmlButton(chkIsActive, htmlUpdate);
        }

        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }
    /// <summary>
    /// Puts the form back into add mode and drops the selected key. It leaves chkIsActive and the
    /// card visibility as they are, so callers set the cards themselves.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        trActive.Visible = false;
        htmlSave.Visible = true;

        this.vsMasterID = Guid.Empty;
        txtDepartment.Text = string.Empty;
        txtEmployeeName.Text = string.Empty;
        txtEmailID.Text = string.Empty;
        txtMobile.Text = string.Empty;
        txtDepartment.Focus();
    }
    #endregion

    #region btn CUD Events
    /// <summary>
    /// Saving needs a department name that resolves to an ID, an employee text whose code resolves
    /// to an ID, and a non-empty email. Mobile is optional. The new row gets a fresh key and is
    /// always active.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            Guid DepartmentID = CeaseFireLibrary.PKMaster.GetDepartmentID(txtDepartment.Text);
            if (DepartmentID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Department Name !");
                txtDepartment.Focus();
                return;
            }
            Guid EmployeeID = CeaseFireLibrary.PKMaster.GetEmployeeID(CeaseFireLibrary.Helper.GetCode(txtEmployeeName.Text));
            if (EmployeeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Employee Name !");
                txtEmployeeName.Focus();
                return;
            }

            if (String.IsNullOrEmpty(txtEmailID.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Email ID !");
                txtEmailID.Focus();
                return;
            }

            DataRow dr = CeaseFireLibrary.TransactionManager.CreateDataRow("FMS_ComplaintHandlers");
            dr["ComplaintHandlerID"] = Guid.NewGuid();
            dr["DepartmentID"] = DepartmentID;
            dr["EmployeeID"] = EmployeeID;
            dr["EmailID"] = txtEmailID.Text;
            dr["Mobile"] = txtMobile.Text;
            dr["IsActive"] = true;

            CeaseFireLibrary.TransactionManager.Save(dr, "FMS_ComplaintHandlers");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            // ClearControl makes Save visible before SetCtrlFocus runs, so the Enter chain ends on
            // Save again.
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
        }
        catch (Exception ex)
        {
            // On failure the list is reloaded so the grid matches what is stored. Any error from
            // that reload is swallowed, so the original message is the one shown.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception)
            {
            }

            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Needs a record picked through lnkUpdate_Click and applies the same checks as Save. The
    /// stored row is fetched by its key and its fields are overwritten, with the active flag taken
    /// from the checkbox.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtDepartment.Focus();
                return;
            }

            Guid DepartmentID = CeaseFireLibrary.PKMaster.GetDepartmentID(txtDepartment.Text);
            if (DepartmentID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Department Name !");
                txtDepartment.Focus();
                return;
            }
            Guid EmployeeID = CeaseFireLibrary.PKMaster.GetEmployeeID(CeaseFireLibrary.Helper.GetCode(txtEmployeeName.Text));
            if (EmployeeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Employee Name !");
                txtEmployeeName.Focus();
                return;
            }

            if (String.IsNullOrEmpty(txtEmailID.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Email ID !");
                txtEmailID.Focus();
                return;
            }

            DataRow dr = CeaseFireLibrary.InformationManager.GetDataRow("FMS_ComplaintHandlers", "ComplaintHandlerID", vsMasterID.ToString());
            dr["ComplaintHandlerID"] = vsMasterID;
            dr["DepartmentID"] = DepartmentID;
            dr["EmployeeID"] = EmployeeID;
            dr["EmailID"] = txtEmailID.Text;
            dr["Mobile"] = txtMobile.Text;
            dr["IsActive"] = chkIsActive.Checked;

            CeaseFireLibrary.TransactionManager.Update(dr, "FMS_ComplaintHandlers");
            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");

            // After a successful update the form is reset to add mode and the page goes back to
            // the list, reloaded and refiltered by any search text.
            ClearControl();
            SetCtrlFocus();

            cardInput.Visible = false;
            cardList.Visible = true;


            GetData();
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtDepartment.Focus();
        }
    }
    /// <summary>
    /// Discards the form and returns to the list without reading the data again.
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
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtDepartment.Focus();
        }
    }
    #endregion
   
    #region grdMasterView Events
    /// <summary>
    /// Shows the input card without clearing it. The form keeps whatever state the last Save,
    /// Update or Cancel left it in.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            cardInput.Visible = true;
            cardList.Visible = false;
            txtDepartment.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    /// <summary>
    /// The clicked link's CommandArgument carries the handler key. ViewRecord fills the form from
    /// the cache, and the buttons are switched before SetCtrlFocus so Enter on the last field leads
    /// to Update.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton btnEdit = sender as LinkButton;
            this.vsMasterID = CeaseFireLibrary.GenericConversion.ConvertToGUID(btnEdit.CommandArgument);
            ViewRecord();
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            trActive.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);

            cardInput.Visible = true;
            cardList.Visible = false;
            txtDepartment.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    protected void grdMasterView_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
    }
    /// <summary>
    /// FillGridView rebinds after the page index changes, so the current search filter is kept
    /// across pages.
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
    /// The third cell (index 2) of header and data rows is hidden, so that column is bound but not
    /// shown. Reordering the grid's columns changes which one disappears.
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
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtDepartment.Focus();
        }
    }
    /// <summary>
    /// Finds the selected key in the cached table and fills the form from its display columns. If
    /// no row matches, the form is left unchanged. The checkbox is set only when Active reads "YES"
    /// in any letter case.
    /// </summary>
    private void ViewRecord()
    {
        // The key goes into the filter between quotes, matching on the ComplaintHandlerID column.
        DataRow[] drs = vsMasterDataSet.Tables[0].Select("[ComplaintHandlerID]= '" + vsMasterID + "'");
        if (drs != null && drs.Length > 0)
        {
            txtDepartment.Text = drs[0]["Department Name"].ToString();
            txtEmployeeName.Text = drs[0]["Employee Name"].ToString();
            txtEmailID.Text = drs[0]["Email ID"].ToString();
            txtMobile.Text = drs[0]["Mobile"].ToString();
            if (drs[0]["Active"].ToString().ToUpper() == "YES")
                chkIsActive.Checked = true;
            else
                chkIsActive.Checked = false;

            txtDepartment.Focus();
            SetCtrlFocus();
        }
    }
    /// <summary>
    /// Turns all form inputs on or off together. The callers in this page only pass true.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        txtDepartment.Enabled = flag;
        txtEmployeeName.Enabled = flag;
        txtEmailID.Enabled = flag;
        txtMobile.Enabled = flag;
        chkIsActive.Enabled = flag;
    }
    #endregion

    /// <summary>
    /// Exports what the grid shows, using the same prefix filter. Clone gives an empty table with
    /// the same columns, so a search with no matches exports headers only.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {

            if (vsMasterDataSet != null)
            {
                DataTable dtRpt = vsMasterDataSet.Tables[0].Clone();

                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] Findrows = vsMasterDataSet.Tables[0].Select("[Department Name] like '" + CeaseFireLibrary.Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (Findrows != null && Findrows.Length > 0)
                    {
                        dtRpt = Findrows.CopyToDataTable();
                    }
                }
                else
                {
                    dtRpt = vsMasterDataSet.Tables[0].Copy();
                }

                // An SL# column is inserted first and numbered from 1 in row order; for example,
                // three rows get 1, 2 and 3.
                dtRpt.Columns.Add("SL#", typeof(int)).SetOrdinal(0);

                for (int i = 0; i < dtRpt.Rows.Count; i++)
                {
                    dtRpt.Rows[i]["SL#"] = (i + 1);
                }

                CeaseFireLibrary.ExportToExcel.ConvertDtToExcel(dtRpt, "FMS_ComplaintHandlers", "");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Searching only refilters the cached list, with no database read.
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
}
