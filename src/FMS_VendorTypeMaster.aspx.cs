/*
 * Lists vendor types in a grid with prefix search and Excel export, and lets the user add new
 * types or edit an existing name and active flag. The list is fetched once into view state,
 * rebound from there on postbacks, and refetched after each save or update. One input card serves
 * both add and edit. The mode shows in which of htmlSave and htmlUpdate is visible, and
 * SetCtrlFocus reads that to decide the Enter-key chain. vsMasterID holds the row being edited and
 * is Guid.Empty in add mode.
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

public class FMS_VendorTypeMaster : System.Web.UI.Page
{
    #region "Private Const"
    /// <summary>
    /// View-state key under which the vendor type DataSet is cached between postbacks.
    /// </summary>
    private const string kMasterDataSet = "vsMasterDataSet";
    /// <summary>
    /// View-state key holding the ID of the vendor type being edited.
    /// </summary>
    private const string kMasterID = "vsMasterID";
    #endregion

    #region "Controls"
    protected Message MessageBox;
    protected UpdateProgress UpdateProgress3;
    protected Label lblheader;
    protected TextBox txtVendorType;
    protected RequiredFieldValidator rfv_txtVendorType;
    protected ValidatorCalloutExtender vce_txtVendorType;
    protected HtmlInputButton htmlSave;
    protected Button btnSave;
    protected HtmlInputButton htmlUpdate;
    protected Button btnUpdate;
    protected Button btnCancel;
    protected CheckBox chkIsActive;
    protected HtmlGenericControl trActive;
    protected HtmlGenericControl cardInput;
    protected TextBox txtSearch;
    protected Button btnSearch;
    protected HtmlButton btnAdd;
    protected HtmlButton lnkExport;
    protected GridView grdMasterView;
    protected Panel divDetail;
    protected HtmlGenericControl cardList;
    protected UpdatePanel uppnlForAll;
    #endregion

    #region "Private Data Members"

    /// <summary>
    /// Row being edited, parsed back from its stored string form. Guid.Empty means add mode, and
    /// btnUpdate_Click refuses to run in that state.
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
    /// Vendor type list cached in view state, so search, paging, edit and export work without a new
    /// query; it stays null until GetData succeeds.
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
            // Without a company name in the session, the user is sent to the login page.
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // Enter-key wiring is reapplied on every request. It follows the button visibility
            // carried over from the previous request.
            this.SetCtrlFocus();
            MessageBox.Visible = false;
            // On first load the page opens on the list card in add mode, with the active checkbox
            // row hidden.
            if (!Page.IsPostBack)
            {
                string strMenuText = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(strMenuText))
                {
                    this.lblheader.Text = strMenuText;
                }
                this.GetData();
                FillGridView();
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                trActive.Visible = false;
                cardInput.Visible = false;
                cardList.Visible = true;
                txtSearch.Focus();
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
    /// Loads every vendor type; if the call throws, the previous cache is kept and the error is
    /// shown.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetVendorTypeMaster();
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
                    // Prefix match on the Vendor Type column. The search text goes through
                    // Helper.EscapeLikeValue before being placed in the filter literal.
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Vendor Type] like '" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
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
    /// In add mode, Enter in the name box triggers save. In edit mode, Enter moves from the name to
    /// the active checkbox and then triggers update. The search box always maps to search.
    /// </summary>
    private void SetCtrlFocus()
    {
        if (htmlSave.Visible)
        {
            EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(this.txtVendorType, htmlSave);
        }
        else
        {
            EnterKeyHelper.AddAttributesTxtBoxToChkBox(txtVendorType, chkIsActive);
            EnterKeyHelper.AddAttributesChkBoxToHtmlButton(chkIsActive, htmlUpdate);
        }

        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, this.btnSearch);
    }

    /// <summary>
    /// Puts the form back into add mode: the update button and active row are hidden, save is
    /// shown, the selection is cleared and the name box is emptied.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        trActive.Visible = false;
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;
        txtVendorType.Text = string.Empty;
        txtVendorType.Focus();
    }

    /// <summary>
    /// Inserts a new vendor type with a fresh GUID, the name in upper case and the active flag set
    /// true.
    /// </summary>
    protected void btnSave_Click(object sender, System.EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(txtVendorType.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Vendor Type !");
                txtVendorType.Focus();
                return;
            }
            // The empty row is shaped by TransactionManager.CreateDataRow for the named table; the
            // same table name is then passed to Save.
            DataRow dr = TransactionManager.CreateDataRow("FMS_VendorTypeMaster");
            dr["VendorTypeID"] = Guid.NewGuid();
            dr["VendorType"] = txtVendorType.Text.ToUpper();
            dr["IsActive"] = true;
            TransactionManager.Save(dr, "FMS_VendorTypeMaster");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            ClearControl();
            SetCtrlFocus();
            // Refetching before rebinding makes the new row appear in the grid.
            GetData();
            FillGridView();
        }
        catch (Exception ex)
        {
            // The grid is refreshed even after a failed save; any error from that refresh is
            // dropped so the save's own message is shown.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception) { }
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    protected void btnUpdate_Click(object sender, System.EventArgs e)
    {
        try
        {
            // Guards against running an update while no row is selected.
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtVendorType.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtVendorType.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Vendor Type !");
                txtVendorType.Focus();
                return;
            }
            // The stored row is loaded by ID, then the name, in upper case like on save, and the
            // checkbox state overwrite its values.
            DataRow dr = InformationManager.GetDataRow("FMS_VendorTypeMaster", "VendorTypeID", this.vsMasterID.ToString());
            dr["VendorTypeID"] = vsMasterID;
            dr["VendorType"] = txtVendorType.Text.ToUpper();
            dr["IsActive"] = chkIsActive.Checked;
            TransactionManager.Update(dr, "FMS_VendorTypeMaster");
            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtVendorType.Focus();
        }
    }

    /// <summary>
    /// Leaves the input card without saving, resets to add mode and returns to the list.
    /// </summary>
    protected void btnCancel_Click(object sender, System.EventArgs e)
    {
        try
        {
            ClearControl();
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = false;
            cardList.Visible = true;
            this.txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            this.txtVendorType.Focus();
        }
    }

    /// <summary>
    /// Only swaps the cards. The form stays in whatever mode ClearControl or Page_Load last set,
    /// which is add mode after any save, update or cancel.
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
            this.MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// The clicked link's CommandArgument carries the vendor type ID. The form switches to edit
    /// mode, and the active row and update button are shown before the Enter keys are rewired.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton button = sender as LinkButton;
            this.vsMasterID = GenericConversion.ConvertToGUID(button.CommandArgument);
            this.ViewRecord();
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            trActive.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = true;
            cardList.Visible = false;
            this.txtVendorType.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {

    }
    protected void grdMasterView_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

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
            this.txtVendorType.Focus();
        }

    }
    /// <summary>
    /// Hides the third cell (index 2) in header and data rows alike, so headings stay lined up with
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
            this.txtVendorType.Focus();
        }
    }
    /// <summary>
    /// Fills the form from the cached row matching vsMasterID, using the grid's display column
    /// names. The checkbox is ticked only when the Active text equals YES in any letter case.
    /// </summary>
    private void ViewRecord()
    {
        DataRow[] dr = vsMasterDataSet.Tables[0].Select("[VendorTypeID]= '" + vsMasterID + "'");
        if (dr != null && dr.Length > 0)
        {
            txtVendorType.Text = dr[0]["Vendor Type"].ToString();
            if (dr[0]["Active"].ToString().ToUpper() == "YES")
                chkIsActive.Checked = true;
            else
                chkIsActive.Checked = false;
            txtVendorType.Focus();
            SetCtrlFocus();
        }

    }

    /// <summary>
    /// Turns editing of the name and the active checkbox on or off together.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        txtVendorType.Enabled = flag;
        chkIsActive.Enabled = flag;
    }

    /// <summary>
    /// Exports the cached table with the grid's prefix filter applied. When the filter matches
    /// nothing, the export is the empty clone, which has the columns but no rows.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                DataTable dtExport = vsMasterDataSet.Tables[0].Clone();
                if (!string.IsNullOrEmpty(this.txtSearch.Text))
                {
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Vendor Type] like '" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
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
                dtExport.Columns.Add("SL#", System.Type.GetType("System.Int32")).SetOrdinal(0);
                for (int i = 0; i < dtExport.Rows.Count; i++)
                {
                    dtExport.Rows[i]["SL#"] = i + 1;
                }

                ExportToExcel.ConvertDtToExcel(dtExport, "FMS_VendorTypeMaster", "");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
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
}
