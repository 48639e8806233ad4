/*
 * Maintains skill master records. A list card shows the skills from a dataset cached in ViewState,
 * optionally narrowed to rows whose skill type starts with the search text. An input card adds a
 * new record, or edits one picked from the grid. GetData reloads the cache and FillGridView binds
 * it, and each successful save or update calls both in that order. The picked record's key is held
 * in vsMasterID, which ClearControl resets and btnUpdate_Click requires. SetCtrlFocus reads which
 * of Save or Update is visible, so it runs again after each mode switch.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class FMS_SkillMaster : System.Web.UI.Page
{
    #region ViewState Variable
    private const string kMasterDataSet = "vsMasterDataSet";
    private const string kMasterID = "vsMasterID";

    /// <summary>
    /// Key of the record being edited, read back by parsing the stored value's text; Guid.Empty
    /// when nothing is picked, which btnUpdate_Click rejects.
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
    /// Cached result of GetData, kept across postbacks so paging, search and export reuse it
    /// without calling GetData; null until the first load stores it.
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
    /// Runs on every request: the session check comes first, then the Enter key chain and a hidden
    /// message box, so a message appears only when a handler in this request shows it.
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
            // First load only: list card visible, data loaded and bound, and the form put in add
            // mode with Save shown and Update and the active row hidden.
            if (!Page.IsPostBack)
            {
                string strHeaderName = CeaseFireLibrary.Helper.GetMenuName("FMS MANAGEMENT");
                // The markup's header text stays when the menu lookup returns nothing.
                if (!string.IsNullOrEmpty(strHeaderName))
                {
                    lblheader.Text = strHeaderName;
                }
                cardInput.Visible = false;
                cardList.Visible = true;
                GetData();
                FillGridView();
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                trActive.Visible = false;
                txtCategory.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message );
            txtCategory.Focus();
        }
    }
    #endregion

    #region Private Function
    /// <summary>
    /// On failure the assignment is skipped, so the previous cached dataset stays and the grid
    /// keeps its old rows.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = CeaseFireLibrary.InformationManager.GetSkillMaster();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Three outcomes: no cached rows gives an empty grid; search text gives only matching rows;
    /// otherwise all rows. The export link is shown only when the grid gets rows. For example,
    /// search "TE" keeps types starting with TE, and because the text is not trimmed, "TE " needs a
    /// space after TE.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // A prefix search on skill type with quotes doubled. "%", "*" and brackets typed
                    // by the user match themselves.
                    DataRow[] foundrows = vsMasterDataSet.Tables[0].Select("[Skill Type] like '" + CeaseFireLibrary.Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    // CopyToDataTable throws on an empty set, so the length check must come first.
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
                    // A DataSet with no DataMember binds its first table, the same table the
                    // search filters.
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
    /// Enter moves skill type, category, description, impact, then to Save in add mode, or through
    /// the active box to Update in edit mode; callers must set button visibility before calling.
    /// </summary>
    private void SetCtrlFocus()
    {
        CeaseFireLibrary.EnterKeyHelper.AddAttributesddlistToTxtBox(ddlSkillType, txtCategory);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtCategory, txtSkillDescription);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToddlist(txtSkillDescription, ddlImpact);
        if (htmlSave.Visible)
        {
            CeaseFireLibrary.EnterKeyHelper.AddAttributesddlToHtmlBtn(ddlImpact, htmlSave);
        }
        else
        {
            CeaseFireLibrary.EnterKeyHelper.AddAttributesddlistToChkBox(ddlImpact, chkIsActive);
            CeaseFireLibrary.EnterKeyHelper.AddAttributesChkBoxToHtmlButton(chkIsActive, htmlUpdate);
        }
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }
    /// <summary>
    /// Returns the form to add mode and empties the picked key and fields; the search box is
    /// cleared too, so the next FillGridView shows every row. Skill type keeps its last choice.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        trActive.Visible = false;
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;
        txtCategory.Text = string.Empty;
        ddlImpact.SelectedIndex = 0;
        txtSearch.Text = string.Empty;
        txtSkillDescription.Text = string.Empty;
        txtCategory.Focus();
    }
    #endregion

    #region Button Events
    /// <summary>
    /// Checks in order: category must resolve to a key, description must be non-empty and at most
    /// 500 characters. Length is measured before trimming, so 498 letters with 3 spaces (501) is
    /// refused though 498 would be stored.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            Guid categoryID = CeaseFireLibrary.PKMaster.GetCategoryID(txtCategory.Text);
            if (categoryID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Category !");
                txtCategory.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtSkillDescription.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please enter skill description !");
                txtSkillDescription.Focus();
                return;
            }
            if (txtSkillDescription.Text.Length > 500)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 500 character allowed !");
                txtSkillDescription.Focus();
                return;
            }
            // The new row takes the table's shape, so each column name set below must exist in it.
            DataRow drow = CeaseFireLibrary.TransactionManager.CreateDataRow("FMS_SkillMaster");
            drow["SkillMasterID"] = System.Guid.NewGuid();
            // Text values are stored upper-cased, and a new record always starts active.
            drow["SkillType"] = ddlSkillType.SelectedValue.ToUpper();
            drow["CategoryID"] = categoryID;
            drow["SkillDescription"] = txtSkillDescription.Text.Trim().ToUpper();
            drow["Impact"] = ddlImpact.SelectedValue.ToUpper();
            drow["IsActive"] = true;
            CeaseFireLibrary.TransactionManager.Save(drow, "FMS_SkillMaster");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            // The input card is left open so another record can be entered; ClearControl clears
            // the search so the reloaded grid shows all rows.
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            txtCategory.Focus();
        }
        catch (Exception ex)
        {
            // Grid reload failures are swallowed so the message shown is the one from the save.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception)
            {
            }
            MessageBox.Show(Message.MessageType.Error, ex.Message );
        }
    }
    /// <summary>
    /// Same checks as saving, after first requiring a picked record; on success the form closes
    /// back to the list.
    /// </summary>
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
            Guid categoryID = CeaseFireLibrary.PKMaster.GetCategoryID(txtCategory.Text);
            if (categoryID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Category !");
                txtCategory.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtSkillDescription.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please enter skill description !");
                txtSkillDescription.Focus();
                return;
            }
            if (txtSkillDescription.Text.Length > 500)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 500 character allowed !");
                txtSkillDescription.Focus();
                return;
            }
                // The row is read from the store, not the cache, so columns not set below keep
                // their stored values.
                DataRow drow = CeaseFireLibrary.InformationManager.GetDataRow("FMS_SkillMaster", "SkillMasterID", vsMasterID.ToString());
                drow["SkillType"] = ddlSkillType.SelectedValue.ToUpper();
                drow["CategoryID"] = categoryID;
                drow["SkillDescription"] = txtSkillDescription.Text.Trim().ToUpper();
                drow["Impact"] = ddlImpact.SelectedValue.ToUpper();
                // Unlike saving, the active flag comes from the checkbox, shown only in edit mode.
                drow["IsActive"] = chkIsActive.Checked;
                CeaseFireLibrary.TransactionManager.Update(drow, "FMS_SkillMaster");
            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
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

            MessageBox.Show(Message.MessageType.Error, ex.Message );
            txtCategory.Focus();
        }
    }
    /// <summary>
    /// Leaves without saving; the grid is not rebound, so it keeps the rows it last showed.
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
            txtCategory.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message );
            txtCategory.Focus();
        }
    }
    /// <summary>
    /// Only swaps cards; the form is already in add mode from Page_Load or ClearControl.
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
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    #endregion

    #region Grid View Events

    /// <summary>
    /// The clicked row's link carries the record key, kept in ViewState so the later update
    /// postback knows which record to change.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lnkbtn = sender as LinkButton;
            vsMasterID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lnkbtn.CommandArgument);
            // Fields are filled from the cache before the switch to edit mode; SetCtrlFocus
            // follows the visibility change so Enter ends at Update.
            ViewRecord();
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            trActive.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = true;
            cardList.Visible = false;
            ddlSkillType.Focus();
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
    /// Rebinding uses the current search text, so pages move through the filtered rows; nothing
    /// happens without a cached dataset.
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
            txtCategory.Focus();
        }
    }

    /// <summary>
    /// Hides the third column in the header and data rows together so they stay aligned; reordering
    /// grid columns changes which one is hidden.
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
            txtCategory.Focus();
        }

    }
    /// <summary>
    /// Looks the record up in the cached dataset by key and reads its display column names, such as
    /// "Skill Type" and "Active"; no match leaves the form as it is.
    /// </summary>
    private void ViewRecord()
    {
        try
        {
            DataRow[] foundrows = vsMasterDataSet.Tables[0].Select("[SkillMasterID]= '" + vsMasterID + "'");
            if (foundrows != null && foundrows.Length > 0)
            {

                if (ddlSkillType.Items.FindByValue(foundrows[0]["Skill Type"].ToString()) != null)
                {
                    ddlSkillType.SelectedIndex = ddlSkillType.Items.IndexOf(ddlSkillType.Items.FindByValue(foundrows[0]["Skill Type"].ToString().ToUpper()));
                }
                txtCategory.Text = foundrows[0]["Category"].ToString();
                ddlImpact.SelectedValue = foundrows[0]["Impact"].ToString();
                txtSkillDescription.Text = foundrows[0]["Skill Description"].ToString();
                // An Active text of YES in any case checks the box; any other value clears it.
                if (foundrows[0]["Active"].ToString().ToUpper() == "YES")
                {
                    chkIsActive.Checked = true;
                }
                else
                {
                    chkIsActive.Checked = false;
                }
                txtCategory.Focus();
                SetCtrlFocus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    /// <summary>
    /// Sets all input fields editable or not together; the handlers here pass true.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        ddlSkillType.Enabled = flag;
        txtCategory.Enabled = flag;
        ddlImpact.Enabled = flag;
        txtSkillDescription.Enabled = flag;
        chkIsActive.Enabled = flag;
    }
    /// <summary>
    /// Builds the export from a copy, so the serial column added below never enters the cached
    /// dataset or the grid. Clone gives the columns without rows as the starting table.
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
                    // Export uses the same filter as the grid. When a search finds nothing,
                    // exportTable stays the empty copy and the sheet has the header only.
                    DataRow[] foundrows = vsMasterDataSet.Tables[0].Select("[Skill Type] like '" + CeaseFireLibrary.Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (foundrows != null && foundrows.Length > 0)
                    {
                        exportTable = foundrows.CopyToDataTable<DataRow>();
                    }
                }
                else
                {
                    exportTable = vsMasterDataSet.Tables[0].Copy();
                }
                // Serial numbers go in a new first column and count from 1 in export order, so
                // three rows get 1, 2 and 3.
                exportTable.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                for (int i = 0; i < exportTable.Rows.Count; i++)
                {
                    exportTable.Rows[i]["SL#"] = i + 1;
                }
                CeaseFireLibrary.ExportToExcel.ConvertDtToExcel(exportTable, "SkillMaster", "");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Rebinds with the current search text; an empty box shows all cached rows.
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
