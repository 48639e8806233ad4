/*
 * Shows voice-of-customer cases for the signed-in office and employee and lets the user post a
 * status update on one of them. On first load, GetData fetches the summary DataSet into view state
 * and FillGridView binds it. Later postbacks rebind from that cached copy, filtered by the
 * department-name prefix typed in the search box. Clicking a row's update link stores its ID,
 * fills the detail labels and both dropdowns through ViewRecord, and swaps the list card for the
 * input card. Saving checks the inputs, writes through TransactionManager, then refetches the data
 * and returns to the list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CeaseFireLibrary;
using System.Data;
using AjaxControlToolkit;

public class FMS_VOCUpdate : System.Web.UI.Page
{
    #region "Private Const"
    /// <summary>
    /// View-state key under which the case summary DataSet is cached between postbacks.
    /// </summary>
    private const string kMasterDataSet = "vsMasterDataSet";
    /// <summary>
    /// View-state key holding the ID of the case picked for update.
    /// </summary>
    private const string kMasterID = "vsMasterID";
    #endregion
    #region "Controls"
    protected Message MessageBox;
    protected UpdateProgress UpdateProgress3;
    protected Label lblheader;
    protected Label lblCaseNo;
    protected Label lblDepartment;
    protected Label lblOpenBy;
    protected Label lblType;
    protected Label lblPriority;
    protected Label lblRemarks;
    protected DropDownList ddlAssignTo;
    protected DropDownList ddlStatus;
    protected TextBox txtRemarks;
    protected RequiredFieldValidator rfv_txtRemarks;
    protected ValidatorCalloutExtender vce_txtRemarks;
    protected HtmlInputButton htmlSave;
    protected Button btnSave;
    protected Button btnCancel;
    protected HtmlGenericControl cardInput;
    protected TextBox txtSearch;
    protected Button btnSearch;
    protected HtmlButton Button1;
    protected HtmlButton lnkExport;
    protected GridView grdMasterView;
    protected Panel divDetail;
    protected HtmlGenericControl cardList;
    protected UpdatePanel uppnlForAll;
    #endregion
    #region "Private Data Members"

    /// <summary>
    /// ID of the case being updated, read back by parsing the stored value's string form; it gives
    /// Guid.Empty when nothing is stored, which is how ClearControl marks no selection.
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            if (this.ViewState[kMasterID] != null)
            {
                return new Guid(this.ViewState[kMasterID].ToString());
            }
            else
            {
                return Guid.Empty;
            }
        }
        set
        {
            this.ViewState[kMasterID] = value;
        }
    }
    /// <summary>
    /// Case summary kept in view state, so every postback can rebind, search, page and export
    /// without a new query; it stays null until GetData first succeeds.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (this.ViewState[kMasterDataSet] != null)
            {
                return this.ViewState[kMasterDataSet] as DataSet;
            }
            else
            {
                return null;
            }
        }
        set
        {
            this.ViewState[kMasterDataSet] = value;
        }
    }
    #endregion
    #region "Page Methodss and Events"

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Without a company name in the session, the user is sent to the login page before any
            // data is touched.
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // Enter-key wiring is emitted as control attributes, so it is reapplied on every
            // request, postbacks included.
            this.SetCtrlFocus();
            MessageBox.Visible = false;
            // Only the first request fetches data; postbacks rely on the view-state copy and the
            // grid's own state.
            if (!Page.IsPostBack)
            {
                string strMenuText = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(strMenuText))
                {
                    this.lblheader.Text = strMenuText;
                }
                cardInput.Visible = false;
                cardList.Visible = true;
                this.GetData();
                FillGridView();
                htmlSave.Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion
    #region "Grid/Data OR Other UI Methodss and Events"
    /// <summary>
    /// Loads the summary for the session's office and employee; if the call throws, the previously
    /// cached set is left in place and the error is shown.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetVOCSummary(SessionManager.OfficeID, SessionManager.EmployeeID);
        }
        catch (Exception ex)
        {
            this.MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    private void FillGridView()
    {
        try
        {
            // Needs at least one table with at least one row; otherwise the grid is bound to
            // nothing and the export button is hidden.
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(this.txtSearch.Text))
                {
                    // Prefix match on department name, with single quotes doubled so the text
                    // stays inside the filter literal: typing O'Ne gives the filter like 'O''Ne%'.
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Department Name] like '" + txtSearch.Text.Replace("'", "''") + "%'");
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
                    // Binding the DataSet itself makes the grid show its first table.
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
    #endregion
    #region "Control UI Update Methodss and Events"
    /// <summary>
    /// Enter in the status list moves to remarks, Enter in remarks triggers the HTML save button,
    /// and Enter in the search box triggers search.
    /// </summary>
    private void SetCtrlFocus()
    {
        EnterKeyHelper.AddAttributesddlistToTxtBox(ddlStatus, txtRemarks);
        EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtRemarks, htmlSave);
        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, this.btnSearch);
    }

    /// <summary>
    /// Resets the input form after a save or cancel; clearing vsMasterID drops the current
    /// selection.
    /// </summary>
    private void ClearControl()
    {
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;
        ddlStatus.SelectedIndex = 0;      
        txtRemarks.Text = string.Empty;
        ddlStatus.Focus();
    }
    /// <summary>
    /// Checks run in order and the first failure shows a message and stops. Closing a case is
    /// refused unless the current employee's name equals the Open By label exactly.
    /// </summary>
    protected void btnSave_Click(object sender, System.EventArgs e)
    {
        try
        {
            // The status text is compared in upper case, so Closed and CLOSED both count.
            if (ddlStatus.SelectedItem.Text.ToUpper() == "CLOSED")
            {
                if (lblOpenBy.Text != SessionManager.EmployeeName)
                {
                    MessageBox.Show(Message.MessageType.Error, "You can not Closed the Issue !");
                    txtRemarks.Focus();
                    return;
                }
            }
            // The status value is read as a GUID; Guid.Empty is taken to mean no status was
            // chosen.
            if (GenericConversion.ConvertToGUID(ddlStatus.SelectedValue) == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Select Status !");
                txtRemarks.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtRemarks.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Remarks !");
                txtRemarks.Focus();
                return;
            }
            // SelectedIndex is -1 only when the assign-to list has no items.
            if (ddlAssignTo.SelectedIndex < 0)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Assign To !");
                ddlAssignTo.Focus();
                return;
            }
            // The assignee's employee ID is looked up from the code that Helper.GetCode takes out
            // of the item's display text; a lookup that yields Guid.Empty is rejected.
            Guid AssignToID = PKMaster.GetEmployeeID(Helper.GetCode(ddlAssignTo.SelectedItem.Text));
            if (AssignToID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Assign To !");
                ddlAssignTo.Focus();
                return;
            }
            // The update is keyed by the case number shown in the label, not by vsMasterID.
            TransactionManager.Insert_Update_VOC(lblCaseNo.Text, GenericConversion.ConvertToGUID(ddlStatus.SelectedValue), txtRemarks.Text, SessionManager.EmployeeID, AssignToID);
            MessageBox.Show(Message.MessageType.Success, "SUCCESS");
            ClearControl();
            SetCtrlFocus();
            // Refetching before rebinding makes the grid show the status just saved.
            GetData();
            FillGridView();
            cardInput.Visible = false;
            cardList.Visible = true;
        }
        catch (Exception ex)
        {
            // The grid is still refreshed after a failed save; any error from that refresh is
            // dropped so the message shown is the save's own.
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
    /// Leaves the input card without saving and returns to the list with the form reset.
    /// </summary>
    protected void btnCancel_Click(object sender, System.EventArgs e)
    {
        try
        {
            ClearControl();
            cardInput.Visible = false;
            cardList.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            ddlStatus.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            ddlStatus.Focus();
        }
    }
    /// <summary>
    /// Stores the new page index and rebinds, keeping the current search filter; nothing happens
    /// when no data is cached.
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
        }

    }
    /// <summary>
    /// Hides the third cell (index 2) in both header and data rows, so headings stay lined up with
    /// their data.
    /// </summary>
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if ((e.Row.RowType == DataControlRowType.DataRow) || (e.Row.RowType == DataControlRowType.Header))
            {
                e.Row.Cells[2].Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Fills the input card from the cached row whose VOCID matches vsMasterID and rebinds both
    /// dropdowns each time. The status list is cleared first, so it stays empty when no row
    /// matches.
    /// </summary>
    private void ViewRecord()
    {
        this.ddlStatus.Items.Clear();
        // The GUID's text form is placed inside the filter literal and matched against the VOCID
        // column.
        DataRow[] dr = vsMasterDataSet.Tables[0].Select("[VOCID]= '" + vsMasterID + "'");
        if (dr != null && dr.Length > 0)
        {
            lblType.Text = dr[0]["Type"].ToString();
            lblCaseNo.Text = dr[0]["Case No"].ToString();
            lblDepartment.Text = dr[0]["Department Name"].ToString();
            lblOpenBy.Text = dr[0]["Employee Name"].ToString();
            lblPriority.Text = dr[0]["Priority"].ToString();
            lblRemarks.Text = dr[0]["Last Status Remarks"].ToString();

            DataSet ds = InformationManager.GetVOCStatusUpdation();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // For anyone other than the case opener, the CLOSED option is removed before
                // binding. This matches the opener-only rule in btnSave_Click. The name comparison
                // here ignores case.
                if (SessionManager.EmployeeName.ToUpper() != lblOpenBy.Text.ToUpper())
                {
                    DataRow[] Drw = ds.Tables[0].Select("VOCStatus='CLOSED'");
                    if (Drw != null)
                    { Drw[0].Delete(); }
                   
                }
                ddlStatus.DataSource = ds;
                ddlStatus.DataValueField = "VOCStatusID";
                ddlStatus.DataTextField = "VOCStatus";
                ddlStatus.DataBind();
            }
            // A non-opener may hand the case to employees who report to them. The AssignTo column
            // supplies both text and value. For the opener, the list holds only the case's current
            // assignee.
            if (SessionManager.EmployeeName.ToUpper() != lblOpenBy.Text.ToUpper())
            {
                DataSet Ds = InformationManager.GetEmployeeByReporting(SessionManager.EmployeeID);
                ddlAssignTo.DataSource = Ds;
                ddlAssignTo.DataValueField = "AssignTo";
                ddlAssignTo.DataTextField = "AssignTo";
                ddlAssignTo.DataBind();
            }
            else
            {
                ddlAssignTo.Items.Clear();
                ddlAssignTo.Items.Add(dr[0]["Assign To"].ToString());
            }
            ddlStatus.Focus();
            SetCtrlFocus();
        }
    }

    /// <summary>
    /// Turns editing of status and remarks on or off together.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        ddlStatus.Enabled = flag;
        txtRemarks.Enabled = flag;
    }
    /// <summary>
    /// Exports the cached table with the same prefix filter the grid uses. When the filter matches
    /// nothing, the export is the empty clone, which has the columns but no rows.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (this.vsMasterDataSet != null)
            {
                DataTable dtExport = this.vsMasterDataSet.Tables[0].Clone();
                if (!string.IsNullOrEmpty(this.txtSearch.Text))
                {
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Department Name] like '" + txtSearch.Text.Replace("'", "''") + "%'");
                    if (dr != null && dr.Length > 0)
                    {
                        dtExport = dr.CopyToDataTable();
                    }


                }
                else
                {
                    dtExport = this.vsMasterDataSet.Tables[0].Copy();
                }
                // Adds an SL# column at position 0 and numbers the rows 1 to n in table order.
                // With three rows, the values are 1, 2 and 3.
                dtExport.Columns.Add("SL#", System.Type.GetType("System.Int32")).SetOrdinal(0);
                for (int i = 0; i < dtExport.Rows.Count; i++)
                {
                    dtExport.Rows[i]["SL#"] = i + 1;
                }
                ExportToExcel.ConvertDtToExcel(dtExport, "FMS_VoiceOfCustomer", "");
            }
        }
        catch (Exception ex) { MessageBox.Show(Message.MessageType.Error, ex.Message); }
    }
    #endregion
    /// <summary>
    /// Search only rebinds from the cached set with the current text; it does not refetch.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            this.FillGridView();
            this.txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// The clicked link's CommandArgument carries the case ID. If the parse fails, ViewRecord still
    /// runs with the resulting ID. Errors here show the full exception text rather than just its
    /// message.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton button = sender as LinkButton;
            vsMasterID = GenericConversion.ConvertToGUID(button.CommandArgument);
            ViewRecord();
            htmlSave.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = true;
            cardList.Visible = false;
            ddlStatus.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
}
