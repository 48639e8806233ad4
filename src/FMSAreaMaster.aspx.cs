/*
 * Lists, searches, adds, edits and exports area master records (code, name, active flag) for a
 * session with a company name set. The area dataset and the selected area's GUID live in
 * ViewState, so postbacks reuse the list loaded by GetData until a save or update calls GetData
 * again. The page switches between a list card and an input card. The edit link copies the chosen
 * row from the cached dataset into the inputs, while Save and Update write through the transaction
 * library and then reload and rebind the grid. FillGridView and the export apply the same Area
 * Name prefix filter from the search box.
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

public partial class FMS_AreaMaster : System.Web.UI.Page
{
    #region Private Constant Variable
    //**MasterDataSet CTE
    private const string kMasterDataSet = "vsMasterDataSet";
    //**MasterID CTE
    private const string kMasterID = "vsMasterID";
    #endregion
    #region Properties
    //**MasterID Cte Property
    private Guid vsMasterID
    {
        // Guid.Empty stands for no area selected; btnUpdate refuses to run in that state, and
        // ClearControl puts it back.
        get
        {
            if (this.ViewState[FMS_AreaMaster.kMasterID] != null)
            {
                // The GUID is rebuilt from the stored value's string form.
                return new Guid((this.ViewState[FMS_AreaMaster.kMasterID]).ToString());
            }
            return Guid.Empty;
        }

        set
        {
            this.ViewState[FMS_AreaMaster.kMasterID] = value;
        }
    }

    //**MasterDataSet Cte Property
    private DataSet vsMasterDataSet
    {
        get
        {
            // Null until GetData has stored a result; FillGridView, paging and export check for
            // null before using it.
            if (this.ViewState[FMS_AreaMaster.kMasterDataSet] != null)
            {
                return this.ViewState[FMS_AreaMaster.kMasterDataSet] as DataSet;
            }
            return null;
        }
        set
        {
            this.ViewState[FMS_AreaMaster.kMasterDataSet] = value;
        }
    }
    #endregion

    #region Events
    //***Page Load Event...
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            //**check session valid or not
            if (string.IsNullOrEmpty(CeaseFireLibrary.SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // The EnterKeyHelper links are redone on every request, postbacks included, because
            // which links apply depends on whether Save or Update is visible.
            SetCtrlFocus();
            // Hidden at the start of each request, so a message shows only for the request whose
            // handler calls MessageBox.Show.
            MessageBox.Visible = false;
            if (!Page.IsPostBack)
            {
                //**Set Header dynemically
                string stHeader = CeaseFireLibrary.Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(stHeader))
                {
                    lblheader.Text = stHeader;
                }
                //**Fillups Data
                Card(true);
                // Order matters: GetData fills the ViewState dataset that FillGridView binds, and
                // the page then opens in add mode with Save shown and Update hidden.
                GetData();
                FillGridView();
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                txtSearch.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    //***Card Control
    private void Card(bool flag)
    {
        try
        {
            // true shows the list card and hides the input card; false does the reverse, so one
            // card is visible at a time.
            cardInput.Visible = !flag;
            cardList.Visible = flag;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    //**Fillups & Get Data
    private void GetData()
    {
        try
        {
            // The result replaces the cached dataset; if the call throws, the previous value stays
            // and only the error is shown.
            vsMasterDataSet = CeaseFireLibrary.InformationManager.GetAreaMaster();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    //**fill DataGridView
    private void FillGridView()
    {
        try
        {
            //**Check Data in DataTable
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                // With search text, only rows whose Area Name starts with it are kept, e.g. NO
                // keeps NORTH but not SOUTH NORTH; the text goes through the library's escape
                // helper before it is put in the filter.
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Area Name] like '" + CeaseFireLibrary.Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    // CopyToDataTable needs at least one row, so a search with no match binds null
                    // and hides the export link instead.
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
                    //**Set Data Source to Grid
                    grdMasterView.DataSource = vsMasterDataSet;
                    // A DataSet source binds its first table, the same table the search filters.
                    grdMasterView.DataBind();
                    lnkExport.Visible = true;
                }
            }
            else
            {
                //**Set Data Source to Grid
                grdMasterView.DataSource = null;
                // With no rows loaded there is nothing to list or export.
                grdMasterView.DataBind();
                lnkExport.Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    //**handle focus in page
    private void SetCtrlFocus()
    {
        try
        {
            // Links the area code box to the area name box.
            CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtAreaCode, txtAreaName);
            // In add mode the name box is linked to Save; in edit mode it is linked through the
            // active checkbox to Update.
            if (htmlSave.Visible)
            {
                CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtAreaName, htmlSave);
            }
            else
            {
                CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToChkBox(txtAreaName, chkIsActive);
                CeaseFireLibrary.EnterKeyHelper.AddAttributesChkBoxToHtmlButton(chkIsActive, htmlUpdate);
            }
            // Links the search box to the search button.
            CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    //**Clear Control Method
    private void ClearControl()
    {
        try
        {
            // Back to add mode: Update and the active-flag row hidden, Save shown, and the
            // selected ID cleared so a later Update is refused until a record is opened.
            htmlUpdate.Visible = false;
            trActive.Visible = false;
            htmlSave.Visible = true;
            vsMasterID = Guid.Empty;
            txtAreaCode.Text = string.Empty;
            txtAreaName.Text = string.Empty;
            txtAreaCode.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    #endregion

    #region Button Event
    //***Save button Event
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // Both fields are checked after trimming, so input made only of spaces is rejected.
            if (string.IsNullOrEmpty(txtAreaCode.Text.Trim()))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Area Code !");
                txtAreaCode.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtAreaName.Text.Trim()))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Area Name !");
                txtAreaName.Focus();
                return;
            }
            // The library creates a row shaped like FMS_AreaMaster; a fresh GUID becomes its key
            // and new areas always start active.
            DataRow newRow = CeaseFireLibrary.TransactionManager.CreateDataRow("FMS_AreaMaster");
            newRow["AreaID"] = Guid.NewGuid();
            // Code and name are stored trimmed and upper-cased, e.g. " north " becomes NORTH.
            newRow["AreaCode"] = txtAreaCode.Text.Trim().ToUpper();
            newRow["AreaName"] = txtAreaName.Text.Trim().ToUpper();
            newRow["IsActive"] = true;
            //**Save value in DataBase
            CeaseFireLibrary.TransactionManager.Save(newRow, "FMS_AreaMaster");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            // After saving, the form returns to add mode, the links are redone and the list is
            // reloaded so the new area shows.
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
        }
        catch (Exception ex)
        {
            try
            {
                // The grid is reloaded even after a failed save; any error from the reload is
                // ignored so the save error is the one shown.
                GetData();
                FillGridView();
            }
            catch (Exception)
            {
            }
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    //***Update button Event
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtAreaCode.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtAreaCode.Text.Trim()))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Area Code !");
                txtAreaCode.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtAreaName.Text.Trim()))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Area Name !");
                txtAreaName.Focus();
                return;
            }
            // The row to write is loaded from FMS_AreaMaster by AreaID, because the cached dataset
            // uses display column names such as Area Code.
            DataRow newRow = CeaseFireLibrary.InformationManager.GetDataRow("FMS_AreaMaster", "AreaID", vsMasterID.ToString());
            newRow["AreaID"] = vsMasterID;
            newRow["AreaCode"] = txtAreaCode.Text.Trim().ToUpper();
            newRow["AreaName"] = txtAreaName.Text.Trim().ToUpper();
            // Unlike Save, the active flag comes from the checkbox, which is shown only in edit
            // mode.
            newRow["IsActive"] = chkIsActive.Checked;
            //**Update value in DataBase
            CeaseFireLibrary.TransactionManager.Update(newRow, "FMS_AreaMaster");
            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            // A successful update ends on the list card.
            cardInput.Visible = false;
            cardList.Visible = true;
            txtAreaCode.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtAreaCode.Focus();
        }
    }


    //***Cancle button Event
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            // Cancel drops the inputs, returns to add mode and the list card, and re-enables the
            // inputs.
            ClearControl();
            cardInput.Visible = false;
            cardList.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtAreaCode.Focus();
        }
    }

    //**add button
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            // Only switches to the input card; button visibility and the selected ID stay as they
            // were last set.
            Card(false);
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    //***Update link button Event
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            // CommandArgument carries the area's GUID, and it must be stored before ViewRecord,
            // which looks the row up by it.
            LinkButton lnkSender = sender as LinkButton;
            vsMasterID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lnkSender.CommandArgument);
            ViewRecord();
            // Edit mode: Save hidden, and Update and the active-flag row shown, then the links are
            // redone for that layout.
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            trActive.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            Card(false);
            txtAreaCode.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    #endregion

    #region GridView Event
    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {
    }
    protected void grdMasterView_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
    }
    protected void grdMasterView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {

        try
        {
            if (vsMasterDataSet != null)
            {
                // The page index is set before rebinding, and FillGridView reapplies the current
                // search text, so paging stays within the filtered rows.
                grdMasterView.PageIndex = e.NewPageIndex;
                FillGridView();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    //***Hide Column
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // Column index 2 is hidden in header and data rows alike so headings stay over their
            // cells; other row types are left alone.
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
            {
                e.Row.Cells[2].Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion

    #region Methods
    //**view the record
    private void ViewRecord()
    {
        // The row comes from the cached dataset, not the database; with no match the inputs keep
        // their current values.
        DataRow[] drsMaster = vsMasterDataSet.Tables[0].Select("[AreaID]= '" + vsMasterID + "'");
        if (drsMaster != null && drsMaster.Length > 0)
        {
            txtAreaCode.Text = drsMaster[0]["Area Code"].ToString();
            txtAreaName.Text = drsMaster[0]["Area Name"].ToString();
            // Any Active value other than YES, compared in upper case, leaves the checkbox
            // cleared.
            if (drsMaster[0]["Active"].ToString().ToUpper() == "YES")
            {
                chkIsActive.Checked = true;
            }
            else
            {
                chkIsActive.Checked = false;
            }
            txtAreaCode.Focus();
            SetCtrlFocus();
        }
    }

    //**DisableEnable
    private void DisableEnable(bool flag)
    {
        // true enables the code, name and active inputs; false disables all three.
        txtAreaCode.Enabled = flag;
        txtAreaName.Enabled = flag;
        chkIsActive.Enabled = flag;
    }
    #endregion

    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                //**View data to dataTable
                DataTable DT = vsMasterDataSet.Tables[0].Clone();
                // DT starts as an empty copy of the table's columns, so a search with no match
                // still exports the headings.
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Area Name] like '" + CeaseFireLibrary.Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (dr != null && dr.Length > 0)
                    {
                        DT = dr.CopyToDataTable();
                    }
                }
                else
                {
                    DT = vsMasterDataSet.Tables[0].Copy();
                }
                //**Create & Set first column dynemically
                DT.Columns.Add("SL#", typeof(System.Int32)).SetOrdinal(0);
                // SL# has just been inserted as column 0; rows are numbered from 1 in their
                // current order, e.g. three rows get 1, 2 and 3.
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    DT.Rows[i]["SL#"] = i + 1;
                }
                // The table is handed to the export library under the name FMS_AreaMaster.
                CeaseFireLibrary.ExportToExcel.ConvertDtToExcel(DT, "FMS_AreaMaster", "");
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
            // Search rebinds from the cached dataset; it doesn't query the database again.
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
}
