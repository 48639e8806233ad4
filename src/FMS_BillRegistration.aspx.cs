/*
 * Registers recurring bills by branch, bill type and vendor, and lists them in a grid that can be
 * searched, paged and exported to Excel. The list is loaded through InformationManager into a
 * DataSet kept in view state. Search, paging, opening a row and export all read that cached copy,
 * and it is reloaded only on first load, after a save and after an update. Card switches between
 * the list card and the input card. Save shows for a new record; Update and the active row show
 * once a grid row is opened. Save and update run the same checks in the same order, fill a DataRow
 * and pass it to TransactionManager.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using CeaseFireLibrary;
using AjaxControlToolkit;

public partial class FMS_BillRegistration : System.Web.UI.Page
{
    /// <summary>
    /// View state keys behind the two properties below.
    /// </summary>
    const string kMasterDataSet = "vsMasterDataSet";
    const string kMasterID = "vsMasterID";

    /// <summary>
    /// Key of the record opened for editing, kept across postbacks. The getter rebuilds the Guid
    /// from its string form and returns Guid.Empty when nothing is stored; btnUpdate_Click reads
    /// Empty as "no record selected", and ClearControl sets it back to Empty.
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
    /// Whole bill list, kept in view state so it goes out with the page and returns on each
    /// postback; the getter returns null until GetData has stored a value.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (ViewState[kMasterDataSet] != null)
                return (DataSet)ViewState[kMasterDataSet];
            else
                return null;
        }
        set { ViewState[kMasterDataSet] = value; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Runs on every request, postbacks included, and sends the user to the login page when
            // the session has no company name.
            if (String.IsNullOrEmpty(SessionManager.CompanyName))
                Response.Redirect("~/LogIn.aspx");

            // Runs on each request before the first-load branch, so the Enter-key chain follows
            // whichever of Save or Update was left visible by the previous request.
            this.SetCtrlFocus();
            // Hidden at the start of each request, so a message shows only on the request that set
            // it.
            MessageBox.Visible = false;

            if (!Page.IsPostBack)
            {
                // The header keeps its markup text when the menu name comes back empty.
                string mname = Helper.GetMenuName("FMS MANAGEMENT");
                if (!String.IsNullOrEmpty(mname))
                    lblheader.Text = mname;

                // First load starts in list view and new-record mode, with the grid bound from
                // freshly loaded data.
                this.Card(true);
                this.GetData();
                this.FillGridView();
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                trActive.Visible = false;

                txtSearch.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    private void Card(bool flag)
    {
        try
        {
            // Card(true) shows the list and hides the input; Card(false) does the reverse.
            cardInput.Visible = !flag;
            cardList.Visible = flag;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    private void GetData()
    {
        try
        {
            // If the load throws, the previous cached DataSet stays in place and the error is
            // shown.
            vsMasterDataSet = InformationManager.GetBillRegistration();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    private void FillGridView()
    {
        try
        {
            // When nothing is loaded or the first table has no rows, the grid is bound to nothing
            // and export is hidden.
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                

                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Prefix match on the Bill Type column: the text Ele gives the filter [Bill
                    // Type] like 'Ele%'. Quotes are doubled, so O'Neil becomes 'O''Neil%'. The
                    // length check matters because CopyToDataTable throws on an empty set of rows.
                    DataRow[] foundRow = vsMasterDataSet.Tables[0].Select("[Bill Type] like '" + txtSearch.Text.Replace("'", "''") + "%'");
                    if (foundRow != null && foundRow.Length > 0)
                    {
                        this.grdMasterView.DataSource = foundRow.CopyToDataTable();
                        this.grdMasterView.DataBind();
                        this.lnkExport.Visible = true;
                    }
                    else
                    {
                        this.grdMasterView.DataSource = null;
                        this.grdMasterView.DataBind();
                        this.lnkExport.Visible = false;
                    }
                }
                else
                {
                    // Binding the DataSet binds its first table, the same one the filter reads.
                    this.grdMasterView.DataSource = vsMasterDataSet;
                    this.grdMasterView.DataBind();
                    this.lnkExport.Visible = true;
                }

            }
            else
            {
                ////blank gridview
                this.grdMasterView.DataSource = null;
                this.grdMasterView.DataBind();
                this.lnkExport.Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    private void SetCtrlFocus()
    {
        // Each call moves Enter from the first control to the second, giving the order branch,
        // bill type, vendor, consumer account, receiving day, due days, amount, expense type, GST
        // box.
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBranchName, txtBillType);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillType, txtVendorName);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtVendorName, txtConsumerAcNo);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtConsumerAcNo, txtBillReceivingDay);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillReceivingDay, txtBillDueDays);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillDueDays, txtEstimatedAmount);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToddlist(txtEstimatedAmount, ddlExpenceType);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesddlistToChkBox(ddlExpenceType, IsGSTApplicable);
        // The last hop depends on the mode: in new-record mode the GST box goes to Save; in edit
        // mode it goes to the active box and then to Update.
        if (htmlSave.Visible)
            CeaseFireLibrary.EnterKeyHelper.AddAttributesChkBoxToHtmlButton(IsGSTApplicable, htmlSave);
        else
        {
            CeaseFireLibrary.EnterKeyHelper.AddAttributesChkBoxToChkBox(IsGSTApplicable, chkIsActive);
            CeaseFireLibrary.EnterKeyHelper.AddAttributesChkBoxToHtmlButton(chkIsActive, htmlUpdate);
        }
        // Enter in the search box fires the search button.
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }

    private void ClearControl()
    {
        // Puts the form back in new-record mode. Resetting vsMasterID means a later Update is
        // refused until another row is opened. SelectedIndex 0 needs the expense list to have at
        // least one item.
        htmlUpdate.Visible = false;
        trActive.Visible = false;
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;
        txtBranchName.Text = string.Empty;
        txtBillType.Text = string.Empty;
        txtVendorName.Text = string.Empty;
        txtConsumerAcNo.Text = string.Empty;
        txtBillReceivingDay.Text = string.Empty;
        txtBillDueDays.Text = string.Empty;
        txtEstimatedAmount.Text = string.Empty;
        ddlExpenceType.SelectedIndex = 0;
        IsGSTApplicable.Checked = false;
        txtBranchName.Focus();
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // Branch and vendor text go through Helper.GetCode before lookup, while bill type is
            // looked up as typed. A lookup that returns Guid.Empty stops the save with a message
            // and focuses that box.
            Guid officeID = PKMaster.GetOfficeID(CeaseFireLibrary.Helper.GetCode(txtBranchName.Text));
            if (officeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Branch Name !");
                txtBranchName.Focus();
                return;
            }

            Guid BillTypeID = PKMaster.GetBillType(txtBillType.Text);
            if (BillTypeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Bill Type !");
                txtBillType.Focus();
                return;
            }

            Guid VendorID = PKMaster.GetVendorID(CeaseFireLibrary.Helper.GetCode(txtVendorName.Text));
            if (VendorID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Vendor Name !");
                txtVendorName.Focus();
                return;
            }
            // These fields are checked only for being empty; their format is not checked here.
            if (String.IsNullOrEmpty(txtConsumerAcNo.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Consumer A/c No !");
                txtConsumerAcNo.Focus();
                return;
            }
            if (String.IsNullOrEmpty(txtBillReceivingDay.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Bill Generation Day !");
                txtBillReceivingDay.Focus();
                return;
            }
            if (String.IsNullOrEmpty(txtBillDueDays.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Remind Before Days !");
                txtBillDueDays.Focus();
                return;
            }
            if (String.IsNullOrEmpty(txtEstimatedAmount.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Estimated Amount !");
                txtEstimatedAmount.Focus();
                return;
            }

            // A new row gets a fresh key, upper-cased text values and IsActive set to true.
            DataRow dr = TransactionManager.CreateDataRow("FMS_BillRegistration");
            dr["BillRegistrationID"] = System.Guid.NewGuid();
            dr["OfficeID"] = officeID;
            dr["BillTypeID"] = BillTypeID;
            dr["VendorID"] = VendorID;
            dr["ConsumerAcNo"] = txtConsumerAcNo.Text.ToUpper();
            dr["BillReceivingDay"] = txtBillReceivingDay.Text.ToUpper();
            dr["BillDueDays"] = txtBillDueDays.Text.ToUpper();
            dr["EstimatedAmount"] = txtEstimatedAmount.Text.ToUpper();
            dr["ExpenceType"] = ddlExpenceType.SelectedValue.ToUpper();
            dr["IsGSTApplicable"] = IsGSTApplicable.Checked;
            dr["IsActive"] = true;


            TransactionManager.Save(dr, "FMS_BillRegistration");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");

            // After saving, the form is cleared but stays on the input card, and the list is
            // reloaded so the grid shows the new row.
            this.ClearControl();
            this.SetCtrlFocus();
            this.GetData();
            this.FillGridView();
        }
        catch (Exception ex)
        {
            // On failure the list is reloaded and any reload error is ignored, so the message
            // shown is the original error.
            try
            {
                this.GetData();
                this.FillGridView();
            }
            catch (Exception) { }
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            // Update needs a record opened through lnkUpdate_Click; otherwise vsMasterID is Empty.
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtBillType.Focus();
                return;
            }

            Guid officeID = PKMaster.GetOfficeID(CeaseFireLibrary.Helper.GetCode(txtBranchName.Text));
            if (officeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Branch Name !");
                txtBranchName.Focus();
                return;
            }

            Guid BillTypeID = PKMaster.GetBillType(txtBillType.Text);
            if (BillTypeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Bill Type !");
                txtBillType.Focus();
                return;
            }

            Guid VendorID = PKMaster.GetVendorID(CeaseFireLibrary.Helper.GetCode(txtVendorName.Text));
            if (VendorID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Vendor Name !");
                txtVendorName.Focus();
                return;
            }
            if (String.IsNullOrEmpty(txtConsumerAcNo.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Consumer A/c No !");
                txtConsumerAcNo.Focus();
                return;
            }
            if (String.IsNullOrEmpty(txtBillReceivingDay.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Bill Generation Day !");
                txtBillReceivingDay.Focus();
                return;
            }
            if (String.IsNullOrEmpty(txtBillDueDays.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Remind Before Days !");
                txtBillDueDays.Focus();
                return;
            }
            if (String.IsNullOrEmpty(txtEstimatedAmount.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Estimated Amount !");
                txtEstimatedAmount.Focus();
                return;
            }

            // Loads the stored row by key and overwrites its fields; unlike save, IsActive comes
            // from the checkbox.
            DataRow dr = InformationManager.GetDataRow("FMS_BillRegistration", "BillRegistrationID", vsMasterID.ToString());
            dr["BillRegistrationID"] = vsMasterID;
            dr["OfficeID"] = officeID;
            dr["BillTypeID"] = BillTypeID;
            dr["VendorID"] = VendorID;
            dr["ConsumerAcNo"] = txtConsumerAcNo.Text.ToUpper();
            dr["BillReceivingDay"] = txtBillReceivingDay.Text.ToUpper();
            dr["BillDueDays"] = txtBillDueDays.Text.ToUpper();
            dr["EstimatedAmount"] = txtEstimatedAmount.Text.ToUpper();
            dr["ExpenceType"] = ddlExpenceType.SelectedValue.ToUpper();
            dr["IsGSTApplicable"] = IsGSTApplicable.Checked;
            dr["IsActive"] = chkIsActive.Checked;


            TransactionManager.Update(dr, "FMS_BillRegistration");
            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");

            // After updating, the page goes back to the list card with reloaded data and focus on
            // search.
            this.ClearControl();
            this.SetCtrlFocus();
            this.Card(true);
            this.GetData();
            this.FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            // Drops any edits, returns to new-record mode and shows the list.
            this.ClearControl();
            this.Card(true);
            this.SetCtrlFocus();
            DisableEnable(true);
            txtSearch.Focus();
        }

        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            // Only switches cards. Fields keep whatever values they already hold, and these are
            // empty after a save, update or cancel.
            this.Card(false);    
            txtBranchName.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            // The grid link's CommandArgument holds the record key. ViewRecord fills the form from
            // the cached list, not from the database.
            LinkButton lnk = sender as LinkButton;
            vsMasterID = GenericConversion.ConvertToGUID(lnk.CommandArgument);
            
            this.ViewRecord();

            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            trActive.Visible = true;
            this.SetCtrlFocus();
            DisableEnable(true);
            this.Card(false);
            txtBillType.Focus();
        }
        catch (Exception ex)
        {
            // Shows the full exception text here, where the other handlers show only the message.
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    protected void grdMasterView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            // Paging rebinds through FillGridView, so the current search filter stays applied
            // across pages.
            if (vsMasterDataSet != null)
            {
                this.grdMasterView.PageIndex = e.NewPageIndex;
                this.FillGridView();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtBillType.Focus();
        }
    }

    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if ((e.Row.RowType == DataControlRowType.DataRow) || (e.Row.RowType == DataControlRowType.Header))
            {

                // Hides the third column (index 2) in both header and data rows so that headings
                // stay lined up with cells.
                e.Row.Cells[2].Visible = false;
                
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtBillType.Focus();
        }
    }

    private void ViewRecord()
    {
        // Looks up the key in the cached table using the grid's display column names. If no row
        // matches, the form is left unchanged.
        DataRow[] foundRow = vsMasterDataSet.Tables[0].Select("[BillRegistrationID]= '" + vsMasterID + "'");
        if (foundRow != null && foundRow.Length > 0)
        {
            txtBranchName.Text = foundRow[0]["Branch Name"].ToString();
            txtBillType.Text = foundRow[0]["Bill Type"].ToString();
            txtVendorName.Text = foundRow[0]["Vendor Name"].ToString();
            txtConsumerAcNo.Text = foundRow[0]["Consumer A/c No"].ToString();
            txtBillReceivingDay.Text = foundRow[0]["Bill Generation Day"].ToString();
            txtBillDueDays.Text = foundRow[0]["Remind Before"].ToString();
            txtEstimatedAmount.Text = foundRow[0]["Estimated Amount"].ToString();
            // The expense type is selected only when its value is found in the list; otherwise the
            // current selection stays.
            if (ddlExpenceType.Items.FindByValue(foundRow[0]["Expence Type"].ToString()) != null)
                ddlExpenceType.SelectedIndex = ddlExpenceType.Items.IndexOf(ddlExpenceType.Items.FindByValue(foundRow[0]["Expence Type"].ToString().ToUpper()));
            // GST and Active are shown as text in the list; only YES, in any case, ticks the box,
            // and any other value clears it.
            if (foundRow[0]["GST Applicable"].ToString().ToUpper() == "YES")
                IsGSTApplicable.Checked = true;
            else
                IsGSTApplicable.Checked = false;

            if (foundRow[0]["Active"].ToString().ToUpper() == "YES")
                chkIsActive.Checked = true;
            else
                chkIsActive.Checked = false;


            txtBranchName.Focus();
            SetCtrlFocus();
        }
    }

    private void DisableEnable(bool flag)
    {
        // Sets the enabled state of the text boxes and the active box; the expense list and the
        // GST box are not touched.
        txtBranchName.Enabled = flag;
        txtBillType.Enabled = flag;
        txtVendorName.Enabled = flag;
        txtConsumerAcNo.Enabled = flag;
        txtBillReceivingDay.Enabled = flag;
        txtBillDueDays.Enabled = flag;
        txtEstimatedAmount.Enabled = flag;
        chkIsActive.Enabled = flag;
    }

    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            

            // When no row matches the search, dt stays an empty copy of the list's columns, so the
            // export holds the header and no rows.
            if (vsMasterDataSet != null)
            {
                // Clone copies the columns without rows; this is the fallback used when the search
                // finds nothing.
                DataTable dt = vsMasterDataSet.Tables[0].Clone();

                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] foundRow = vsMasterDataSet.Tables[0].Select("[Bill Type] like '" + txtSearch.Text.Replace("'", "''") + "%'");
                    if (foundRow != null && foundRow.Length > 0)
                    {
                        dt = foundRow.CopyToDataTable();
                    }
                }
                else
                {
                    dt = vsMasterDataSet.Tables[0].Copy();
                }

                // Adds a serial column at position 0, numbered from 1: three exported rows get 1,
                // 2 and 3.
                dt.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["SL#"] = i + 1;
                }
                // The export writes to the response. Any exception is shown below; the thread abort
                // a response end raises is raised again at the end of the catch.
                ExportToExcel.ConvertDtToExcel(dt, "FMS_BillRegistration","");
            }
        }

        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// FillGridView reads the search text directly, so no filter is stored between requests, and
    /// the grid's page index is not reset here.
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
    
}
