using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CeaseFireLibrary;
using System.Data;

/// <summary>
/// Code-behind for the category master: a list card with search and Excel export, and an input card
/// that serves both add and edit depending on which save button is shown.
/// </summary>
public class FMS_CategoryMaster : System.Web.UI.Page
{
    private const string kMasterDataSet = "vsMasterDataSet";
    private const string kMasterID = "vsMasterID";

    protected Message MessageBox;
    protected UpdateProgress UpdateProgress3;
    protected Label lblheader;
    protected DropDownList ddlCategoryType;
    protected TextBox txtCategory;
    protected CheckBox chkIsActive;
    protected HtmlGenericControl trActive;
    protected HtmlInputButton htmlSave;
    protected Button btnSave;
    protected HtmlInputButton htmlUpdate;
    protected Button btnUpdate;
    protected Button btnCancel;
    protected HtmlGenericControl cardInput;
    protected TextBox txtSearch;
    protected Button btnSearch;
    protected HtmlButton btnAdd;
    protected HtmlButton lnkExport;
    protected GridView grdMasterView;
    protected Panel divDetail;
    protected HtmlGenericControl cardList;
    protected UpdatePanel uppnlForAll;

    /// <summary>
    /// Get/Set Master ID from ViewState
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            // Stored as a Guid but read back through ToString, so a value put in by any other
            // means must still parse as a Guid or this getter throws.
            if (ViewState[kMasterID] != null)
            {
                return new System.Guid(ViewState[kMasterID].ToString());
            }
            // Guid.Empty means add mode; btnUpdate_Click refuses to run while this holds.
            return Guid.Empty;
        }
        set { ViewState[kMasterID] = value; }
    }

    /// <summary>
    /// Get/Set Master dataset from ViewState
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            // The dataset round-trips in ViewState, so every postback carries the whole category
            // list to the browser and back.
            if (ViewState[kMasterDataSet] != null)
            {
                return ViewState[kMasterDataSet] as DataSet;
            }
            return null;
        }
        set { ViewState[kMasterDataSet] = value; }
    }

    /// <summary>
    /// Runs when the Page is called
    /// </summary>
    /// <param name="sender">The <see cref="object"/> source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Redirect ends the response, so nothing below runs for a session without a company
            // name.
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // Runs on every request because the Enter-key wiring depends on which save button is
            // visible at that moment.
            SetCtrlFocus();

            // Hidden on each request so a message appears only on the postback that raised it.
            MessageBox.Visible = false;
            if (!this.Page.IsPostBack)
            {

                #region Get Menu Name
                string menuname = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(menuname))
                {
                    lblheader.Text = menuname;
                }
                #endregion

                cardInput.Visible = false;
                cardList.Visible = true;
                GetData();
                FillGridView();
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

    #region GetData from Database
    /// <summary>
    /// Get data from database
    /// </summary>
    private void GetData()
    {
        try
        {
            // On failure the previous dataset stays in ViewState, so the grid keeps showing the
            // last good list.
            vsMasterDataSet = CeaseFireLibrary.InformationManager.GetCategoryMaster();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion
    #region FilterView for GridView
    /// <summary>
    ///  Filter View for GridView
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if ((vsMasterDataSet != null) && (vsMasterDataSet.Tables.Count > 0) && (vsMasterDataSet.Tables[0].Rows.Count > 0))
            {

                // Filter is a prefix match on Category: "PLUMB" matches "PLUMBING" but not "HOME
                // PLUMBING".
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Single quotes are doubled so the text stays inside the DataTable filter
                    // literal; O'Neil becomes O''Neil.
                    DataRow[] dtrow = vsMasterDataSet.Tables[0].Select("[Category] like '" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (dtrow != null && dtrow.Length > 0)
                    {
                        // CopyToDataTable throws on an empty array, which is why the length check
                        // comes first.
                        grdMasterView.DataSource = dtrow.CopyToDataTable();
                        grdMasterView.DataBind();
                        lnkExport.Visible = true;
                    }
                    else
                    {
                        // Binding null still clears rows from any earlier bind; leaving DataSource
                        // alone would keep the old rows on screen.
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
    #region Helper Methods
    /// <summary>
    /// Sets the Ctrl Focus
    /// </summary>
    private void SetCtrlFocus()
    {
        // The edit form adds the active checkbox, so Enter hops text box, checkbox, update button;
        // in add mode it goes straight to save.
        if (htmlSave.Visible)
        {
            EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtCategory, htmlSave);
        }
        else
        {
            EnterKeyHelper.AddAttributesTxtBoxToChkBox(txtCategory, chkIsActive);
            EnterKeyHelper.AddAttributesChkBoxToHtmlButton(chkIsActive, htmlUpdate);
        }

        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }

    /// <summary>
    /// Clear Controls in Add New Mode.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        trActive.Visible = false;
        htmlSave.Visible = true;
        // Resetting the ID puts the form back into add mode; an update after this is rejected.
        vsMasterID = Guid.Empty;
        txtCategory.Text = string.Empty;
        txtCategory.Focus();
    }
    /// <summary>
    /// btnSave_Click-Saves a new category in the FMS_CategoryMaster Table.
    /// </summary>
    /// <param name="sender">An object that raises the event.</param>
    /// <param name="e">An event for button Save.</param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // Only null or empty is rejected; a name of spaces passes and is stored upper-cased.
            if (string.IsNullOrEmpty(txtCategory.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Category !");
                txtCategory.Focus();
                return;
            }
            #region Business Logic
            DataRow dr = TransactionManager.CreateDataRow("FMS_CategoryMaster");
            // The key is made here, not by the database, so each save makes a new row even for a
            // name already present.
            dr["CategoryID"] = Guid.NewGuid();
            dr["CategoryType"] = ddlCategoryType.SelectedValue.ToUpper();
            dr["Category"] = txtCategory.Text.ToUpper();
            dr["IsActive"] = true;
            TransactionManager.Save(dr, "FMS_CategoryMaster");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            ClearControl();
            SetCtrlFocus();
            #endregion
            GetData();
            FillGridView();
        }
        catch (Exception ex)
        {
            // The list is reloaded even after a failed save so the grid reflects whatever did
            // reach the table; errors from the reload are dropped so the original message is the
            // one shown.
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
    /// btnUpdate_Click-Updates the selected category in the FMS_CategoryMaster Table.
    /// </summary>
    /// <param name="sender">An object that raises the event.</param>
    /// <param name="e">An event for button Update.</param>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtCategory.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtCategory.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Category !");
                txtCategory.Focus();
                return;
            }
            #region Business Logic
            // Loads the stored row so columns not set below keep their current values.
            DataRow dr = CeaseFireLibrary.InformationManager.GetDataRow("FMS_CategoryMaster", "CategoryID", vsMasterID.ToString());
            dr["CategoryID"] = vsMasterID;
            dr["Category"] = txtCategory.Text.ToUpper();
            dr["CategoryType"] = ddlCategoryType.SelectedValue.ToUpper();
            dr["IsActive"] = chkIsActive.Checked;
            TransactionManager.Update(dr, "FMS_CategoryMaster");

            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
            ClearControl();
            SetCtrlFocus();
            // Unlike save, a successful update closes the input card and returns to the list.
            cardInput.Visible = false;
            cardList.Visible = true;
            #endregion
            GetData();
            FillGridView();
        }
        catch (Exception ex)
        {

            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtCategory.Focus();
        }
    }
    /// <summary>
    /// btnCancel_Click- Clears the input and returns to the list.
    /// </summary>
    /// <param name="sender">An object that raises the event.</param>
    /// <param name="e">An event for button Cancel.</param>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            #region Business Logic
            ClearControl();
            cardInput.Visible = false;
            cardList.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            #endregion
            ddlCategoryType.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            ddlCategoryType.Focus();
        }
    }
    /// <summary>
    /// btnAdd Buttom Event to open the input for a new category.
    /// </summary>
    /// <param name="sender">An object that raises the event.</param>
    /// <param name="e">An event for button Add.</param>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            cardInput.Visible = true;
            cardList.Visible = false;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    /// <summary>
    /// Lets you update the Details of the selected category
    /// </summary>
    /// <param name="sender">An object that raises the event.</param>
    /// <param name="e">An event for lnkUpdate Row Command.</param>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lb = sender as LinkButton;
            // The row's link carries the category ID in CommandArgument; it becomes the edit key
            // held in ViewState.
            vsMasterID = GenericConversion.ConvertToGUID(lb.CommandArgument);
            // Reads from the cached dataset, not the database, so the form shows the list as last
            // loaded.
            ViewRecord();
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            trActive.Visible = true;
            SetCtrlFocus();
            // Re-enables fields in case an earlier step left them disabled.
            DisableEnable(true);
            cardInput.Visible = true;
            cardList.Visible = false;
            ddlCategoryType.Focus();
        }
        catch (Exception ex)
        {

            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// Occurs when a button is clicked in a <see cref="T:System.Web.UI.WebControls.GridView"/> control. 
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="T:System.Web.UI.WebControls.GridViewCommandEventArgs"/> that contains the event data.</param>
    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            // The commands are recognised but nothing is done with them; editing goes through
            // lnkUpdate_Click instead.
            if ((e.CommandName.ToUpper() == "VIEW") || (e.CommandName.ToUpper() == "DELETE") || (e.CommandName.ToUpper() == "EDIT") || (e.CommandName.ToUpper() == "UPDATE"))
            {
                String CommandName = ((LinkButton)e.CommandSource).Text;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            ddlCategoryType.Focus();
        }
    }
    /// <summary>
    /// Occurs when one of the pager buttons is clicked.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="T:System.Web.UI.WebControls.GridViewPageEventArgs"/> that contains the event data.</param>
    protected void grdMasterView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                // The index must be set before rebinding, and FillGridView re-applies the search
                // so paging stays within the filtered rows.
                grdMasterView.PageIndex = e.NewPageIndex;
                FillGridView();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            ddlCategoryType.Focus();
        }
    }


    /// <summary>
    ///  Occurs when a new item is to be created in a particular <see cref="T:System.Web.UI.WebControls.GridView"/> control
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="T:System.Web.UI.WebControls.GridViewRowEventArgs"/> that contains the event data.</param>
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
            {
                // Third column hidden in both header and data rows so headings stay aligned with
                // their cells.
                e.Row.Cells[2].Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            ddlCategoryType.Focus();
        }
    }
    /// <summary>
    /// Shows the selected category record in the input
    /// </summary>
    private void ViewRecord()
    {
        // The Guid formats as the plain 36-character form, which the filter compares against
        // CategoryID.
        DataRow[] dtrow = vsMasterDataSet.Tables[0].Select("[CategoryID]= '" + vsMasterID + "'");
        if (dtrow != null && dtrow.Length > 0)
        {
            txtCategory.Text = dtrow[0]["Category"].ToString();
            ddlCategoryType.SelectedValue = dtrow[0]["Category Type"].ToString();
            // The cached list gives active state as text in an "Active" column; only "YES" in any
            // case ticks the box.
            if (dtrow[0]["Active"].ToString().ToUpper() == "YES")
            {
                chkIsActive.Checked = true;
            }
            else
            {
                chkIsActive.Checked = false;
            }
            ddlCategoryType.Focus();
            SetCtrlFocus();
        }
    }

    /// <summary>
    /// Disables or Enables control in Active.
    /// </summary>
    /// <param name="flag">True/False</param>
    private void DisableEnable(bool flag)
    {
        txtCategory.Enabled = flag;
        chkIsActive.Enabled = flag;
    }

    /// <summary>
    /// Hadle Export to Excel Link button Event.
    /// </summary>
    /// <param name="sender">An object that raises the event.</param>
    /// <param name="e">An event for button Export Excel.</param>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                DataTable dtResult = vsMasterDataSet.Tables[0].Clone();
                #region Business Logic
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] dtrow = vsMasterDataSet.Tables[0].Select("[Category] like '" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (dtrow != null && dtrow.Length > 0)
                    {
                        dtResult = dtrow.CopyToDataTable<DataRow>();
                    }
                }
                else
                {
                    dtResult = vsMasterDataSet.Tables[0].Copy();
                }
                // A 1-based serial column is put first: three rows get SL# 1, 2, 3.
                dtResult.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                for (int i = 0; i < dtResult.Rows.Count; i++)
                {
                    dtResult.Rows[i]["SL#"] = (i + 1);
                }
                ExportToExcel.ConvertDtToExcel(dtResult, "FMS_CategoryMaster", "");
                #endregion
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// btnSearch_Click
    /// </summary>
    /// <param name="sender">An object that raises the event.</param>
    /// <param name="e">An event for button Search.</param>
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
    #endregion
}
