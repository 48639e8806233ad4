/*
 * Code-behind for an ASP.NET Web Forms page that lists item master records in a grid and adds or
 * edits them in an input card; the grid and the edit form toggle visibility rather than navigating
 * away. GetData loads every item into a DataSet kept in ViewState, and FillGridView, ViewRecord
 * and the Excel export all read that cached copy instead of querying again. Save and Update check
 * the form and build a DataRow for the "FMS_ItemMaster" table, optionally storing an uploaded
 * image under the configured ItemImage folder, then reload the cache and rebind. vsMasterID
 * carries the selected ItemID between postbacks and decides whether Update may run.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using System.Configuration;

public partial class FMS_ItemMaster : System.Web.UI.Page
{
    /// <summary>
    /// ViewState key for the cached item list; ViewState round-trips it with the page, so it
    /// survives postbacks without a new database call.
    /// </summary>
    private const string kMasterDataSet = "vsMasterDataSet";
    /// <summary>
    /// ViewState key for the ItemID of the record opened for editing.
    /// </summary>
    private const string kMasterID = "vsMasterID";

    /// <summary>
    /// Selected record's ItemID, stored in ViewState and parsed back from its string form;
    /// Guid.Empty means no record is selected, which is the state ClearControl restores and
    /// btnUpdate_Click refuses.
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            if (ViewState[kMasterID] != null)
                return new Guid(ViewState[kMasterID].ToString());
            return Guid.Empty;
        }
        set { ViewState[kMasterID] = value; }
    }

    /// <summary>
    /// Cached item list from CeaseFireLibrary.InformationManager.GetItemMaster; null until GetData
    /// succeeds, and the readers check for that before using Tables[0].
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (ViewState[kMasterDataSet] != null)
                return ViewState[kMasterDataSet] as DataSet;
            else
                return null;
        }
        set { ViewState[kMasterDataSet] = value; }
    }


    /// <summary>
    /// Every request first requires a company name in the session, then rewires Enter-key
    /// navigation; the grid, form mode and header are only set up on the first GET.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(CeaseFireLibrary.SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // Called on every request because the Enter-key chain depends on the GST checkbox and
            // on which of Save or Update is visible, both of which change across postbacks.
            SetCtrlFocus();
            // Hidden on each request so a message from an earlier postback does not reappear;
            // handlers below show it again when needed.
            MessageBox.Visible = false;
            if (!Page.IsPostBack)
            {
                // Show Form Name in Header
                string formname = CeaseFireLibrary.Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(formname))
                {
                    lblheader.Text = formname;
                }

                // The first load starts in list mode with the form reset to add mode: Save shown,
                // Update and the Active row hidden, GST fields hidden.
                cardInput.Visible = false;
                cardList.Visible = true;
                GetData();
                FillGridView();
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                ddlItemType.SelectedIndex = 0;
                trActive.Visible = false;
                rowGST.Visible = false;
                txtItemCode.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Refreshes the ViewState cache; on failure the old cache is kept and the error is shown.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = CeaseFireLibrary.InformationManager.GetItemMaster();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Binds the grid from the cache in one of three ways: no rows gives an empty grid, search text
    /// gives a prefix match, otherwise the whole DataSet is bound, which binds its first table. The
    /// export link is visible only when something was bound.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                // Attching Serch Criteria woth Dataset
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // The search text goes through EscapeLikeValue before being placed inside the
                    // quoted filter expression.
                    string searchText = CeaseFireLibrary.Helper.EscapeLikeValue(txtSearch.Text);
                    // Prefix match on either display column: searching "AB" keeps a row with code
                    // "AB-100" or name "ABRASIVE DISC", but not code "XAB".
                    DataRow[] filteredRows = vsMasterDataSet.Tables[0].Select("[Item Code] like '" + searchText + "%' or [Item Name] like '" + searchText + "%'");
                    if (filteredRows != null && filteredRows.Length > 0)
                    {
                        // Select returns rows of the cached table, so CopyToDataTable builds a
                        // separate table for binding and leaves the cache unchanged.
                        grdMasterView.DataSource = filteredRows.CopyToDataTable();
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

    /// <summary>
    /// Wires Enter to move code → name → group → type → max rate → minimum qty, then through GST %
    /// and HSN code when GST applies, ending on whichever of Save or Update is visible; Enter in
    /// the search box triggers Search.
    /// </summary>
    private void SetCtrlFocus()
    {
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtItemCode, txtItemName);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtItemName, txtItemGroup);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToddlist(txtItemGroup, ddlItemType);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesddlistToTxtBox(ddlItemType, txtItemMaxPurchaseRate);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtItemMaxPurchaseRate, txtMinimumQty);

        if (chkIsGSTApplicable.Checked)
        {
            CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtMinimumQty, txtGST);
            CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtGST, txtHSNCode);

            // Checks the current button visibility, so callers must switch Save or Update before
            // calling this for Enter to reach the right button.
            if (htmlSave.Visible)
            {
                CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtHSNCode, htmlSave);
            }
            else
            {
                CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtHSNCode, htmlUpdate);
            }
        }
        else
        {
            if (htmlSave.Visible)
            {
                CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtMinimumQty, htmlSave);
            }
            else
            {
                CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtMinimumQty, htmlUpdate);
            }
        }
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }

    /// <summary>
    /// Returns the form to add mode: Save visible, Update and Active hidden, no selected ItemID,
    /// all fields blank and the GST row hidden.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        trActive.Visible = false;
        htmlSave.Visible = true;
        // Clearing the selection makes a later Update click report "Please select the record !"
        // instead of writing to the old row.
        vsMasterID = Guid.Empty;
        txtItemCode.Text = string.Empty;
        txtItemName.Text = string.Empty;
        txtItemGroup.Text = string.Empty;
        ddlItemType.SelectedIndex = 0;
        txtItemMaxPurchaseRate.Text = string.Empty;
        txtMinimumQty.Text = string.Empty;
        chkIsAllowPurchaseLocally.Text = string.Empty;
        txtMinimumQty.Text = string.Empty;
        chkIsAllowPurchaseLocally.Checked = false;
        chkIsGSTApplicable.Checked = false;
        txtGST.Text = string.Empty;
        txtHSNCode.Text = string.Empty;
        rowGST.Visible = false;
        txtItemCode.Focus();
    }

    /// <summary>
    /// True only when the resolved file path lies under the resolved folder. Trailing separators
    /// are trimmed and one is added back, so folder "C:\img" does not match "C:\images\a.png"; the
    /// comparison ignores case.
    /// </summary>
    private static bool IsInsideFolder(string folder, string file)
    {
        string root = Path.GetFullPath(folder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
        return Path.GetFullPath(file).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Adds a new item. The checks run in order and the first failure shows a message, focuses the
    /// field at fault and returns without saving; on success the form resets to add mode and the
    /// grid reloads.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(txtItemCode.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Item Code !");
                txtItemCode.Focus();
                return;
            }

            // Lengths are checked on the untrimmed text, while the value stored is trimmed, so
            // surrounding spaces count toward the 50-character limit.
            if (txtItemCode.Text.Length > 50)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 50 character allowed !");
                txtItemCode.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtItemName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Item Name !");
                txtItemName.Focus();
                return;
            }

            if (txtItemName.Text.Length > 200)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 200 character allowed !");
                txtItemName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtItemGroup.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Item Group !");
                txtItemGroup.Focus();
                return;
            }
            // Parsed before the checkbox test because the value is stored even when GST does not
            // apply; the check only demands a positive percentage when the box is ticked.
            decimal gstpercentage = CeaseFireLibrary.GenericConversion.ConvertToDecimal(txtGST.Text);
            if (chkIsGSTApplicable.Checked && gstpercentage <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter GST % !");
                txtGST.Focus();
                return;
            }

            // The group is typed as text and resolved to its ID here; Guid.Empty means no group of
            // that name was found.
            Guid ItemgroupID = CeaseFireLibrary.PKMaster.GetItemGroupIDByName(txtItemGroup.Text);
            if (ItemgroupID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Item Group !");
                txtItemGroup.Focus();
                return;
            }

            decimal purmaxrate = CeaseFireLibrary.GenericConversion.ConvertToDecimal(txtItemMaxPurchaseRate.Text);
            int minqty = CeaseFireLibrary.GenericConversion.ConvertToInt32(txtMinimumQty.Text);

            if (!string.IsNullOrEmpty(txtHSNCode.Text) && txtHSNCode.Text.Length > 200)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 200 character allowed !");
                txtHSNCode.Focus();
                return;
            }

            // New rows get a fresh ItemID and always start active; code, name and HSN code are
            // trimmed and uppercased before storing.
            DataRow tblRow = CeaseFireLibrary.TransactionManager.CreateDataRow("FMS_ItemMaster");
            tblRow["ItemID"] = Guid.NewGuid();
            tblRow["ItemCode"] = txtItemCode.Text.Trim().ToUpper();
            tblRow["ItemName"] = txtItemName.Text.Trim().ToUpper();
            tblRow["ItemGroupID"] = ItemgroupID;
            tblRow["ItemType"] = ddlItemType.SelectedValue.Trim();
            tblRow["ItemMaxPurchaseRate"] = purmaxrate;
            tblRow["MinimumQty"] = minqty;
            tblRow["IsAllowPurchaseLocally"] = chkIsAllowPurchaseLocally.Checked;
            tblRow["IsGSTApplicable"] = chkIsGSTApplicable.Checked;
            tblRow["GSTPercentage"] = gstpercentage;
            tblRow["HSNCode"] = txtHSNCode.Text.Trim().ToUpper();
            tblRow["IsActive"] = true;

            if (imgUpload.HasFile)
            {
                // The extension is compared in lower case, so "PHOTO.JPG" and "photo.jpg" are both
                // accepted; any other extension stops the save with a message.
                if (Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".jpeg" || Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".jpg" || Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".png")
                {
                    // The ItemImage app setting is a folder path relative to the application root
                    // and is required only when an image is uploaded.
                    if (ConfigurationManager.AppSettings["ItemImage"] == null)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Image Path missing in configuration !");
                        txtItemCode.Focus();
                        return;
                    }
                    // Path.GetFileName removes any client-side directory from the posted name,
                    // keeping only the file name.
                    string filename = Path.GetFileName(imgUpload.PostedFile.FileName);
                    string path = ConfigurationManager.AppSettings["ItemImage"].ToString();
                    string serverpath = Server.MapPath("~") + "\\" + path;
                    if (!(Directory.Exists(serverpath)))
                    {
                        Directory.CreateDirectory(serverpath);
                    }
                    // The item code prefixes the file name: code "A1" with upload "pic.png"
                    // becomes "A1_pic.png" in <app root>\<ItemImage>\.
                    string newfilename = txtItemCode.Text.Trim() + "_" + filename;
                    string serverfilename = serverpath + "\\" + newfilename;
                    // The item code is user text placed in the path, so the combined path is
                    // resolved and must stay inside the image folder or the save stops.
                    if (!IsInsideFolder(serverpath, serverfilename))
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please Check Item Code !");
                        txtItemCode.Focus();
                        return;
                    }
                    imgUpload.SaveAs(serverfilename);
                    // Stored as an app-relative URL, for example "~/<ItemImage>/A1_pic.png",
                    // rather than the physical path used for SaveAs.
                    string newpath = @"~/" + path + "/" + newfilename;
                    tblRow["ItemImagePath"] = newpath;
                }
                else
                {
                    MessageBox.Show(Message.MessageType.Error, "Ony JPG/JPEG/PNG allowed !");
                    return;
                }
            }

            CeaseFireLibrary.TransactionManager.Save(tblRow, "FMS_ItemMaster");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            ClearControl();
            // Runs after ClearControl has made Save visible again, so the Enter chain ends on
            // Save.
            SetCtrlFocus();
            GetData();
            FillGridView();
            txtItemCode.Focus();
        }
        catch (Exception ex)
        {
            // Reloads the grid after a failure so it reflects the database; errors from the reload
            // are swallowed so the message shown is the original one.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception exx) { }

            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Updates the record selected through lnkUpdate_Click, with the same field checks as
    /// btnSave_Click plus a required selection, then returns to list mode.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtItemCode.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtItemCode.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Item Code !");
                txtItemCode.Focus();
                return;
            }

            if (txtItemCode.Text.Length > 50)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 50 character allowed !");
                txtItemCode.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtItemName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Item Name !");
                txtItemName.Focus();
                return;
            }

            if (txtItemName.Text.Length > 200)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 200 character allowed !");
                txtItemName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtItemGroup.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Item Group !");
                txtItemGroup.Focus();
                return;
            }

            decimal gstpercentage = CeaseFireLibrary.GenericConversion.ConvertToDecimal(txtGST.Text);
            if (chkIsGSTApplicable.Checked && gstpercentage <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter GST % !");
                txtGST.Focus();
                return;
            }

            Guid ItemgroupID = CeaseFireLibrary.PKMaster.GetItemGroupIDByName(txtItemGroup.Text);
            if (ItemgroupID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Item Group !");
                txtItemGroup.Focus();
                return;
            }

            decimal purmaxrate = CeaseFireLibrary.GenericConversion.ConvertToDecimal(txtItemMaxPurchaseRate.Text);
            int minqty = CeaseFireLibrary.GenericConversion.ConvertToInt32(txtMinimumQty.Text);

            if (!string.IsNullOrEmpty(txtHSNCode.Text) && txtHSNCode.Text.Length > 200)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 200 character allowed !");
                txtHSNCode.Focus();
                return;
            }

            // Loads the stored row by ItemID and overwrites its fields; ItemID is kept, and
            // ItemImagePath only changes when a new image is uploaded.
            DataRow tblRow = CeaseFireLibrary.InformationManager.GetDataRow("FMS_ItemMaster", "ItemID", vsMasterID.ToString());
            tblRow["ItemCode"] = txtItemCode.Text.Trim().ToUpper();
            tblRow["ItemName"] = txtItemName.Text.Trim().ToUpper();
            tblRow["ItemGroupID"] = ItemgroupID;
            tblRow["ItemType"] = ddlItemType.SelectedValue.Trim();
            tblRow["ItemMaxPurchaseRate"] = purmaxrate;
            tblRow["MinimumQty"] = minqty;
            tblRow["IsAllowPurchaseLocally"] = chkIsAllowPurchaseLocally.Checked;
            tblRow["IsGSTApplicable"] = chkIsGSTApplicable.Checked;
            tblRow["GSTPercentage"] = gstpercentage;
            tblRow["HSNCode"] = txtHSNCode.Text.Trim().ToUpper();
            // Unlike Save, the active flag comes from the Active checkbox, which is shown only in
            // edit mode.
            tblRow["IsActive"] = chkIsActive.Checked;

            if (imgUpload.HasFile)
            {
                if (Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".jpeg" || Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".jpg" || Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".png")
                {
                    if (ConfigurationManager.AppSettings["ItemImage"] == null)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Image Path missing in configuration !");
                        txtItemCode.Focus();
                        return;
                    }
                    string filename = Path.GetFileName(imgUpload.PostedFile.FileName);
                    string path = ConfigurationManager.AppSettings["ItemImage"].ToString();
                    string serverpath = Server.MapPath("~") + "\\" + path;
                    if (!(Directory.Exists(serverpath)))
                    {
                        Directory.CreateDirectory(serverpath);
                    }
                    string newfilename = txtItemCode.Text.Trim() + "_" + filename;
                    string serverfilename = serverpath + "\\" + newfilename;
                    if (!IsInsideFolder(serverpath, serverfilename))
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please Check Item Code !");
                        txtItemCode.Focus();
                        return;
                    }
                    // Files are named by item code plus upload name, so uploading the same file
                    // name for the same code writes to the same path.
                    imgUpload.SaveAs(serverfilename);
                    string newpath = @"~/" + path + "/" + newfilename;
                    tblRow["ItemImagePath"] = newpath;
                }
                else
                {
                    MessageBox.Show(Message.MessageType.Error, "Ony JPG/JPEG/PNG allowed !");
                    return;
                }
            }

            CeaseFireLibrary.TransactionManager.Update(tblRow, "FMS_ItemMaster");
            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            // After a successful update the page returns to the list, and focus moves to search.
            cardInput.Visible = false;
            cardList.Visible = true;
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtItemCode.Focus();
        }
    }

    /// <summary>
    /// Discards form input and goes back to list mode with every field re-enabled.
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
            txtItemCode.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtItemCode.Focus();
        }
    }

    /// <summary>
    /// Only switches cards; the form keeps its current state, which ClearControl leaves in add mode
    /// after Load, Save, Update or Cancel.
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

    /// <summary>
    /// The grid link's CommandArgument holds the row's ItemID. The form is filled from the cache,
    /// switched to edit mode, and SetCtrlFocus runs again after the button switch, because
    /// ViewRecord's own call still saw Save visible.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lnk = sender as LinkButton;
            vsMasterID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lnk.CommandArgument);
            ViewRecord();
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            trActive.Visible = true;

            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = true;
            cardList.Visible = false;
            txtItemGroup.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            if (e.CommandName.ToUpper() == "VIEW" || e.CommandName.ToUpper() == "DELETE" || e.CommandName.ToUpper() == "EDIT" || e.CommandName.ToUpper() == "UPDATE")
            {
                String LinkText = ((LinkButton)e.CommandSource).Text;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtItemCode.Focus();
        }
    }

    protected void grdMasterView_RowDeleting(object sender, GridViewDeleteEventArgs e)
    { }

    /// <summary>
    /// Rebinds through FillGridView, so the current search text still filters the new page.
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
            txtItemCode.Focus();
        }
    }

    /// <summary>
    /// Hides the cell at index 2 in the header and each data row; the column stays in the data
    /// source and can still be read.
    /// </summary>
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow
                       || e.Row.RowType == DataControlRowType.Header)
            {
                e.Row.Cells[2].Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtItemCode.Focus();
        }
    }

    /// <summary>
    /// Fills the form from the cached row whose ItemID matches vsMasterID, so it shows data as of
    /// the last GetData; if nothing matches, the form is left as it was.
    /// </summary>
    private void ViewRecord()
    {
        try
        {
            DataRow[] filteredRows = vsMasterDataSet.Tables[0].Select("[ItemID]= '" + vsMasterID + "'");
            if (filteredRows != null && filteredRows.Length > 0)
            {
                // The cached table uses display column names such as "Item Code", unlike the
                // stored column names used when saving.
                txtItemCode.Text = filteredRows[0]["Item Code"].ToString();
                txtItemName.Text = filteredRows[0]["Item Name"].ToString();
                txtItemGroup.Text = filteredRows[0]["Item Group"].ToString();
                txtItemMaxPurchaseRate.Text = filteredRows[0]["Max Rate"].ToString();
                txtMinimumQty.Text = filteredRows[0]["Minimum Qty"].ToString();
                txtGST.Text = filteredRows[0]["GST Percentage"].ToString();
                txtHSNCode.Text = filteredRows[0]["HSN Code"].ToString();
                // The type is selected only when the list contains that value; otherwise the
                // previous selection stays.
                if (ddlItemType.Items.FindByValue(filteredRows[0]["Item Type"].ToString()) != null)
                {
                    ddlItemType.SelectedIndex = ddlItemType.Items.IndexOf(ddlItemType.Items.FindByValue(filteredRows[0]["Item Type"].ToString().ToUpper()));
                }

                // Yes/no columns hold text, and only "YES" in any case counts as true, so any
                // other value unticks the box.
                if (filteredRows[0]["Purchase Locally"].ToString().ToUpper() == "YES")
                {
                    chkIsAllowPurchaseLocally.Checked = true;
                }
                else
                {
                    chkIsAllowPurchaseLocally.Checked = false;
                }

                // The GST row is shown or hidden together with the checkbox so the GST and HSN
                // fields match the loaded record.
                if (filteredRows[0]["GST Applicable"].ToString().ToUpper() == "YES")
                {
                    chkIsGSTApplicable.Checked = true;
                    rowGST.Visible = true;
                }
                else
                {
                    chkIsGSTApplicable.Checked = false;
                    rowGST.Visible = false;
                }

                if (filteredRows[0]["Active"].ToString().ToUpper() == "YES")
                {
                    chkIsActive.Checked = true;
                }
                else
                {
                    chkIsActive.Checked = false;
                }
                txtItemCode.Focus();
                SetCtrlFocus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// Turns editing of the form fields and upload on or off together; every call here passes true.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        txtItemCode.Enabled = flag;
        txtItemName.Enabled = flag;
        txtItemGroup.Enabled = flag;
        txtItemMaxPurchaseRate.Enabled = flag;
        txtMinimumQty.Enabled = flag;
        chkIsAllowPurchaseLocally.Enabled = flag;
        txtMinimumQty.Enabled = flag;
        chkIsAllowPurchaseLocally.Enabled = flag;
        chkIsGSTApplicable.Enabled = flag;
        txtGST.Enabled = flag;
        txtHSNCode.Enabled = flag;
        chkIsActive.Enabled = flag;
        imgUpload.Enabled = flag;
    }

    /// <summary>
    /// Exports to Excel the rows the grid currently shows, using the same search filter but
    /// ignoring paging.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                // Clone copies only the schema, so a search that matches nothing still exports a
                // sheet with headers and no rows.
                DataTable dtnew = vsMasterDataSet.Tables[0].Clone();
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    string searchText = CeaseFireLibrary.Helper.EscapeLikeValue(txtSearch.Text);
                    DataRow[] filteredRows = vsMasterDataSet.Tables[0].Select("[Item Code] like '" + searchText + "%' or [Item Name] like '" + searchText + "%'");
                    if (filteredRows != null && filteredRows.Length > 0)
                    {
                        dtnew = filteredRows.CopyToDataTable();
                    }
                }
                else
                {
                    // Copy gives a separate table, so adding and deleting columns below does not
                    // change the ViewState cache.
                    dtnew = vsMasterDataSet.Tables[0].Copy();
                }
                // Adds a serial number as the first column, numbered from 1 in row order: three
                // rows get 1, 2 and 3.
                DataColumn col = dtnew.Columns.Add("SL#", typeof(System.Int32));
                col.SetOrdinal(0);
                for (int i = 0; i < dtnew.Rows.Count; i++)
                {
                    dtnew.Rows[i]["SL#"] = i + 1;
                }
                // The internal ID and image path columns are removed so only readable data is
                // exported.
                CeaseFireLibrary.Helper.DeleteColumn(dtnew, "ItemID");
                CeaseFireLibrary.Helper.DeleteColumn(dtnew, "ItemImagePath");
                CeaseFireLibrary.ExportToExcel.ConvertDtToExcel(dtnew, "ItemMaster", "");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Rebinds with the current search text; an empty box shows every row.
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
            txtSearch.Focus();
        }
    }

    /// <summary>
    /// Runs on a postback from the GST checkbox. Unticking clears GST % and HSN code so hidden
    /// values are not saved; SetCtrlFocus then adds or drops those fields from the Enter chain.
    /// </summary>
    protected void chkIsGSTApplicable_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            if (chkIsGSTApplicable.Checked)
            {
                rowGST.Visible = true;
                txtGST.Focus();
            }
            else
            {
                txtGST.Text = string.Empty;
                txtHSNCode.Text = string.Empty;
                rowGST.Visible = false;
            }
            SetCtrlFocus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// Creates an item group from the typed group text, uppercased, so btnSave_Click and
    /// btnUpdate_Click can then find it by name; it runs separately from saving the item, and the
    /// form is left as it is.
    /// </summary>
    protected void btnAddItemGroup_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(txtItemGroup.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Item Group !");
                txtItemGroup.Focus();
                return;
            }
            DataRow tblRow = CeaseFireLibrary.TransactionManager.CreateDataRow("FMS_ItemGroupMaster");
            tblRow["ItemGroupID"] = Guid.NewGuid();
            tblRow["ItemGroup"] = txtItemGroup.Text.ToUpper();
            tblRow["IsActive"] = true;
            CeaseFireLibrary.TransactionManager.Save(tblRow, "FMS_ItemGroupMaster");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
}
