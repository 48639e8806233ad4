/*
 * Backs an asset register page that lists the assets for the signed-in employee's office, filters
 * and exports that list, and adds or edits one asset record with an optional image. On the first
 * load the list is fetched once into ViewState (vsMasterDataSet) and bound to the grid. Search,
 * paging, export and the edit form all read that cached copy, and only a successful save or update
 * fetches it again. Choosing a row's edit link stores its AssetsID in vsMasterID, fills the form
 * from the cached row and swaps Save for Update; ClearControl resets the ID and buttons back to
 * insert mode. Save and Update check fields in a fixed order, stop at the first failure with a
 * message and focus on that field, and then write a DataRow through the transaction library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using System.Drawing;

public partial class FMS_AssetsManagement : System.Web.UI.Page
{
    #region properties
    #region DataSets
    private const string kMasterDataSet = "vsMasterDataSet";
    /// <summary>
    /// Keeps the list result in ViewState so it survives postbacks without another database call.
    /// It is serialized into the page with each response, so page size grows with the row count. It
    /// is null until GetData first succeeds, so readers check it before touching Tables[0].
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (ViewState[kMasterDataSet] != null)
                return ViewState[kMasterDataSet] as DataSet;
            return null;
        }
        set
        {
            ViewState[kMasterDataSet] = value;
        }
    }
    #endregion
    #region Operation
    private const string kMasterID = "vsMasterID";
    /// <summary>
    /// Holds the AssetsID of the record being edited. Guid.Empty means insert mode: ClearControl
    /// sets it, and btnUpdate_Click refuses to run while it holds that value. The getter rebuilds
    /// the Guid from the stored value's string form.
    /// </summary>
    private Guid vsMasterID
    {
        #region Getter
        get
        {
            if (ViewState[kMasterID] != null)
                return new Guid(ViewState[kMasterID].ToString());
            else
                return System.Guid.Empty;
        }
        #endregion
        #region Setter
        set
        {
            ViewState[kMasterID] = value;
        }
        #endregion
    }
    #endregion
   
    #endregion

    #region EventHandler

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // An empty company name in session is treated as not signed in, and the user is sent
            // to the login page.
            if (string.IsNullOrEmpty(CeaseFireLibrary.SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // Runs on every request, not only the first, so the Enter-key chain is rebuilt with
            // whichever of Save or Update is visible at this point.
            SetCtrlFocus();
            // Hides any message left from the previous postback; click handlers run after Load and
            // show it again when needed.
            MessageBox.Visible = false;

            // First load only: on later postbacks the grid, header text and card visibility are
            // kept through ViewState.
            if (this.Page.IsPostBack == false)
            {
                string menu = CeaseFireLibrary.Helper.GetMenuName("FMS MANAGEMENT");
                // When the menu-name lookup returns nothing, the header keeps its markup text.
                if (!string.IsNullOrEmpty(menu))
                {
                    lblheader.Text = menu;
                }

                // Starts in list mode with Save showing. The Active row stays hidden because new
                // records are always saved as active.
                cardInput.Visible = false;
                cardList.Visible = true;
                GetData();
                FillGridView();
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                this.trActive.Visible = false;
                txtSearch.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Critical, ex.Message);
        }
    }

    #endregion

    #region Methods
    #region Data Processing
    /// <summary>
    /// Reloads the cached list for the session's employee, office and head-office flag. If the call
    /// throws, the assignment never happens, so the previous cache stays in place and the error is
    /// shown.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = CeaseFireLibrary.InformationManager.GetAssetsManagement(CeaseFireLibrary.SessionManager.EmployeeID, CeaseFireLibrary.SessionManager.OfficeID, CeaseFireLibrary.SessionManager.IsHeadOffice);
        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.Message);
        }

    }
    #endregion

    #region User Interface Processing
    #region Grid View
    /// <summary>
    /// Binds the grid from the cached list, applying the search box as a prefix filter when it has
    /// text. The export link is shown only when rows are bound. A missing or empty cache, or a
    /// search with no matches, binds null so the grid shows its empty state.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Single quotes are doubled so a quote typed in the search box stays inside
                    // the filter's string literal; for example O'NEIL becomes O''NEIL.
                    string search = txtSearch.Text.Replace("'", "''");
                    // Each LIKE pattern ends in %, so this is a prefix match on any of the three
                    // columns: searching AB matches the code AB-12 but not XAB.
                    DataRow[] foundrow = vsMasterDataSet.Tables[0].Select("[Assets Code] like '" + search + "%' or " +
                                                                          "[Branch Name] like '" + search + "%' or " +
                                                                          "[Warranty End Date] like '" + search + "%'");
                    if (foundrow != null && foundrow.Length > 0)
                    {
                        // CopyToDataTable builds a new table from the matched rows; it is only
                        // reached when at least one row matched.
                        grdMasterView.DataSource = foundrow.CopyToDataTable();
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
                    // With no filter the whole DataSet is bound, and with no DataMember set the
                    // grid uses its first table.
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
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.Message);
        }

    }
    #endregion
    #region set focus

    /// <summary>
    /// Chains the form controls so that pressing Enter in each one moves to the next, through text
    /// boxes and drop-downs, and ends on the Save or Update button. The search box is wired
    /// separately to the search button.
    /// </summary>
    private void SetCtrlFocus()
    {
        // KeyField set onKeydown event and call to js function
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBranchName, txtAssetsGroup);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtAssetsGroup, txtAssetsCode);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtAssetsCode, txtAssetsName);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtAssetsName, txtQty);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtQty, txtAssetsMake);

        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToddlist(txtAssetsMake, ddlAssetsOwner);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesddlToddl(ddlAssetsOwner, ddlStatus);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesddlistToTxtBox(ddlStatus, txtExpectedRepairingCost);

        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtExpectedRepairingCost, txtSupplierName);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtSupplierName, txtBillNo);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillNo, txtBillDate);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillDate, txtValue);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtValue, txtRemarks);

        //Focus not on FileUpload
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToddlist(txtRemarks, ddlUnderWarranty);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesddlistToTxtBox(ddlUnderWarranty, txtWarrantyEndDate);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToddlist(txtWarrantyEndDate, ddlUnderMaintenance);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesddlistToTxtBox(ddlUnderMaintenance, txtMaintenanceEndDate);

        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtMaintenanceEndDate, txtVendorName);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtVendorName, txtVendorPhone);

        // Reads the current Save/Update visibility, so callers that swap those buttons, such as
        // lnkUpdate_Click, call this again afterwards. That way Enter on the vendor phone box
        // triggers the button actually shown.
        if (htmlSave.Visible == true)
        {
            CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtVendorPhone, htmlSave);
        }
        else CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtVendorPhone, htmlUpdate);

        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }
    #endregion
    #region Control Clear
    /// <summary>
    /// Returns the form to insert mode: Update hidden, Save shown, vsMasterID set to Guid.Empty,
    /// every text box emptied, and each drop-down set back to its first item.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;
        txtBranchName.Text = string.Empty;
        txtAssetsGroup.Text = string.Empty;
        txtAssetsCode.Text = string.Empty;
        txtAssetsName.Text = string.Empty;
        txtQty.Text = string.Empty;
        txtAssetsMake.Text = string.Empty;
        ddlAssetsOwner.SelectedIndex = 0;
        ddlStatus.SelectedIndex = 0;
        txtExpectedRepairingCost.Text = string.Empty;
        txtSupplierName.Text = string.Empty;
        txtBillNo.Text = string.Empty;
        txtBillDate.Text = string.Empty;
        txtValue.Text = string.Empty;
        txtRemarks.Text = string.Empty;
        ddlUnderWarranty.SelectedIndex = 0;
        txtWarrantyEndDate.Text = string.Empty;
        ddlUnderMaintenance.SelectedIndex = 0;
        txtMaintenanceEndDate.Text = string.Empty;
        txtVendorName.Text = string.Empty;
        txtVendorPhone.Text = string.Empty;
        txtBranchName.Focus();
    }
    #endregion
    #endregion
    #endregion

    #region Operation

    #region Insert
    /// <summary>
    /// Inserts a new asset. Checks run in this order: code, name, group, branch, supplier, vendor,
    /// then the bill, warranty and maintenance dates. On success the form is cleared, the cache
    /// reloaded and the grid rebound, while the input card stays open for the next entry.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(txtAssetsCode.Text))
            {
                MessageBox.Show(Message.MessageType.Critical, "Please Check Assets Code !");
                txtAssetsCode.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtAssetsName.Text))
            {
                MessageBox.Show(Message.MessageType.Critical, "Please Check Assets Name !");
                txtAssetsName.Focus();
                return;
            }

            // The group text is looked up exactly as typed, while the branch, supplier and vendor
            // texts first pass through Helper.GetCode. A Guid.Empty result from any lookup stops
            // the save.
            Guid ItemGroupID = CeaseFireLibrary.PKMaster.GetItemGroupID(txtAssetsGroup.Text);
            if (ItemGroupID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Critical, "Please Check Assets Group !");
                txtAssetsGroup.Focus();
                return;
            }

            Guid OfficeID = CeaseFireLibrary.PKMaster.GetOfficeID(CeaseFireLibrary.Helper.GetCode(txtBranchName.Text));
            if (OfficeID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Critical, "Please Enter Branch Name !");
                txtBranchName.Focus();
                return;
            }
            // Supplier and vendor are each resolved through GetVendorID, each from its own text
            // box.
            Guid SupplierID = CeaseFireLibrary.PKMaster.GetVendorID(CeaseFireLibrary.Helper.GetCode(txtSupplierName.Text));
            if (SupplierID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Critical, "Please Enter Supplier Name !");
                txtSupplierName.Focus();
                return;
            }
            Guid VendorID = CeaseFireLibrary.PKMaster.GetVendorID(CeaseFireLibrary.Helper.GetCode(txtVendorName.Text));
            if (VendorID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Critical, "Please Enter Vendor Name !");
                txtVendorName.Focus();
                return;
            }

            // The starting value DateTime.Now never reaches the row. BillDate is set only when the
            // box has text, and by then this variable holds the parsed date.
            DateTime dateTime = DateTime.Now;
            if (string.IsNullOrEmpty(txtBillDate.Text) == false)
            {
                dateTime = CeaseFireLibrary.GenericConversion.ConvertToDateTime(txtBillDate.Text);
                // A parsed result whose date part equals DateTime.MinValue or DateTime.MaxValue is
                // rejected as an unusable date.
                if (dateTime.Date == DateTime.MinValue.Date)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Bill Date !");
                    txtBillDate.Focus();
                    return;
                }
                if (dateTime.Date == DateTime.MaxValue.Date)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Bill Date !");
                    txtBillDate.Focus();
                    return;
                }
            }
            // An end date is required only when the drop-down value is YES, compared
            // case-insensitively. With NO, an end date still typed in the box is parsed and
            // stored.
            if (ddlUnderWarranty.SelectedValue.ToUpper() == "YES")
            {
                if (string.IsNullOrEmpty(txtWarrantyEndDate.Text) == true)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Warranty End Date !");
                    txtWarrantyEndDate.Focus();
                    return;
                }
            }

            DateTime ewarrantyendDate = DateTime.Now;
            if (string.IsNullOrEmpty(txtWarrantyEndDate.Text) == false)
            {
                ewarrantyendDate = CeaseFireLibrary.GenericConversion.ConvertToDateTime(txtWarrantyEndDate.Text);
                if (ewarrantyendDate.Date == DateTime.MinValue.Date)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Warranty End Date !");
                    txtWarrantyEndDate.Focus();
                    return;
                }
                if (ewarrantyendDate.Date == DateTime.MaxValue.Date)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Warranty End Date !");
                    txtWarrantyEndDate.Focus();
                    return;
                }
            }

            if (ddlUnderMaintenance.SelectedValue.ToUpper() == "YES")
            {
                if (string.IsNullOrEmpty(txtMaintenanceEndDate.Text) == true)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Maintenance End Date !");
                    txtMaintenanceEndDate.Focus();
                    return;
                }
            }

            DateTime emaintenanceendDate = DateTime.Now;
            if (string.IsNullOrEmpty(txtMaintenanceEndDate.Text) == false)
            {
                emaintenanceendDate = CeaseFireLibrary.GenericConversion.ConvertToDateTime(txtMaintenanceEndDate.Text);
                if (emaintenanceendDate.Date == DateTime.MinValue.Date)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Maintenance End Date !");
                    txtMaintenanceEndDate.Focus();
                    return;
                }
                if (emaintenanceendDate.Date == DateTime.MaxValue.Date)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Maintenance End Date !");
                    txtMaintenanceEndDate.Focus();
                    return;
                }
            }



            // The row comes from the library with the table's columns. A new Guid is assigned
            // first because the image file name further down embeds it.
            DataRow dRow = CeaseFireLibrary.TransactionManager.CreateDataRow("FMS_AssetsManagement");
            dRow["AssetsID"] = System.Guid.NewGuid();
            dRow["OfficeID"] = OfficeID;
            dRow["ItemGroupID"] = ItemGroupID;
            dRow["AssetsCode"] = txtAssetsCode.Text.Trim().ToUpper();
            dRow["AssetsName"] = txtAssetsName.Text.Trim().ToUpper();
            // Qty, expected cost and value are stored as the trimmed, upper-cased text from their
            // boxes; nothing here parses them as numbers.
            dRow["Qty"] = txtQty.Text.Trim().ToUpper();
            dRow["AssetsMake"] = txtAssetsMake.Text.Trim().ToUpper();
            dRow["AssetsOwner"] = ddlAssetsOwner.SelectedValue.Trim().ToUpper();
            dRow["Status"] = ddlStatus.SelectedValue.Trim().ToUpper();
            dRow["ExpectedRepairingCost"] = txtExpectedRepairingCost.Text.Trim().ToUpper();

            dRow["SupplierID"] = SupplierID;
            dRow["BillNo"] = txtBillNo.Text.Trim().ToUpper();
            // On insert, an empty date box simply leaves the column unassigned.
            if (string.IsNullOrEmpty(txtBillDate.Text) == false)
            {
                dRow["BillDate"] = dateTime;
            }
            dRow["Value"] = txtValue.Text.Trim().ToUpper();
            dRow["Remarks"] = txtRemarks.Text.Trim().ToUpper();

            // The upload is optional. When a file is present, its extension must be .jpeg, .jpg or
            // .png, compared in lower case, or the whole save stops.
            if (imgUpload.HasFile)
            {

                if (System.IO.Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".jpeg" || System.IO.Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".jpg" || System.IO.Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".png")
                {
                    // The target folder name comes from the AssetDocument app setting, relative to
                    // the site root; without that setting nothing is written.
                    if (System.Configuration.ConfigurationManager.AppSettings["AssetDocument"] == null)
                    {
                        MessageBox.Show(Message.MessageType.Critical, "Image Path missing in configuration !");
                        txtBranchName.Focus();
                        return;
                    }

                    // GetFileName keeps only the last segment of the posted file name, dropping
                    // any folders sent with it.
                    string imageName = System.IO.Path.GetFileName(imgUpload.PostedFile.FileName);
                    string imageFolder = System.Configuration.ConfigurationManager.AppSettings["AssetDocument"].ToString();
                    string imageSavePath = Server.MapPath("~") + "\\" + imageFolder;
                    if (System.IO.Directory.Exists(imageSavePath) == false)
                    {
                        System.IO.Directory.CreateDirectory(imageSavePath);
                    }
                    // The stored name joins branch name, AssetsID and uploaded name with
                    // underscores, for example NORTH_<AssetsID>_pump.jpg. Uploads of the same file
                    // for different assets therefore get different names.
                    string userDefiendName = CeaseFireLibrary.Helper.GetName(txtBranchName.Text).Trim() + "_" + dRow["AssetsID"] + "_" + imageName;
                    string fullPathSave = imageSavePath + "\\" + userDefiendName;
                    // The branch part comes from typed text, so the combined path is resolved and
                    // must still lie under the image folder; otherwise the save stops with the
                    // branch message.
                    if (!IsInFolder(imageSavePath, fullPathSave))
                    {
                        MessageBox.Show(Message.MessageType.Critical, "Please Enter Branch Name !");
                        txtBranchName.Focus();
                        return;
                    }
                    imgUpload.SaveAs(fullPathSave);
                    // The stored path is app-relative with forward slashes. lbtnOpenfile_Click
                    // turns this form into a URL by dropping the leading tilde.
                    string savePath = "~/" + imageFolder + "/" + userDefiendName;
                    dRow["DocumentPath"] = savePath;
                }
                else
                {
                    MessageBox.Show(Message.MessageType.Critical, "Ony JPG/JPEG/PNG allowed !");
                    return;
                }
                ;
            }

            dRow["UnderWarranty"] = ddlUnderWarranty.SelectedValue.Trim().ToUpper();
            if (string.IsNullOrEmpty(txtWarrantyEndDate.Text) == false)
            {
                dRow["WarrantyEndDate"] = ewarrantyendDate;
            }

            dRow["UnderMaintenance"] = ddlUnderMaintenance.SelectedValue.Trim().ToUpper();

            if (string.IsNullOrEmpty(txtMaintenanceEndDate.Text) == false)
            {
                dRow["MaintenanceEndDate"] = emaintenanceendDate;
            }


            dRow["VendorID"] = VendorID;
            dRow["VendorPhone"] = txtVendorPhone.Text.Trim();
            // New records are always saved as active; the Active checkbox only applies on update.
            dRow["IsActive"] = true;

            CeaseFireLibrary.TransactionManager.Save(dRow, "FMS_AssetsManagement");

            MessageBox.Show(Message.MessageType.Information, "Record added successfully !");

            // ClearControl runs before SetCtrlFocus so the Enter chain ends on Save again. GetData
            // then reloads the list so the new asset appears in the grid.
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            txtBranchName.Focus();
        }
        catch (Exception exc)
        {
            // The list is reloaded and rebound in its own try block. An error there is swallowed,
            // so the message shown is still the original exception's.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception)
            {

            }
            MessageBox.Show(Message.MessageType.Critical, exc.Message);
        }
    }
    #endregion
    #region Update
    /// <summary>
    /// Runs the same checks as Save, plus a check that a record is selected. It then loads that
    /// record's stored row by AssetsID, overwrites its fields and updates it. On success it clears
    /// the form back to insert mode and returns to the list card.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            // vsMasterID is set only by lnkUpdate_Click and reset by ClearControl, so pressing
            // Update without choosing a row stops here.
            if (vsMasterID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Critical, "Please select the record !");
                txtBranchName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtAssetsCode.Text))
            {
                MessageBox.Show(Message.MessageType.Critical, "Please Check Assets Code !");
                txtAssetsCode.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtAssetsName.Text))
            {
                MessageBox.Show(Message.MessageType.Critical, "Please Check Assets Name !");
                txtAssetsName.Focus();
                return;
            }

            Guid ItemGroupID = CeaseFireLibrary.PKMaster.GetItemGroupID(txtAssetsGroup.Text);
            if (ItemGroupID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Critical, "Please Check Assets Group !");
                txtAssetsGroup.Focus();
                return;
            }

            Guid OfficeID = CeaseFireLibrary.PKMaster.GetOfficeID(CeaseFireLibrary.Helper.GetCode(txtBranchName.Text));
            if (OfficeID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Critical, "Please Enter Branch Name !");
                txtBranchName.Focus();
                return;
            }
            Guid SupplierID = CeaseFireLibrary.PKMaster.GetVendorID(CeaseFireLibrary.Helper.GetCode(txtSupplierName.Text));
            if (SupplierID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Critical, "Please Enter Supplier Name !");
                txtSupplierName.Focus();
                return;
            }
            Guid VendorID = CeaseFireLibrary.PKMaster.GetVendorID(CeaseFireLibrary.Helper.GetCode(txtVendorName.Text));
            if (VendorID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Critical, "Please Enter Vendor Name !");
                txtVendorName.Focus();
                return;
            }

            DateTime dateTime = DateTime.Now;
            if (string.IsNullOrEmpty(txtBillDate.Text) == false)
            {
                dateTime = CeaseFireLibrary.GenericConversion.ConvertToDateTime(txtBillDate.Text);
                if (dateTime.Date == DateTime.MinValue.Date)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Bill Date !");
                    txtBillDate.Focus();
                    return;
                }
                if (dateTime.Date == DateTime.MaxValue.Date)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Bill Date !");
                    txtBillDate.Focus();
                    return;
                }
            }
            if (ddlUnderWarranty.SelectedValue.ToUpper() == "YES")
            {
                if (string.IsNullOrEmpty(txtWarrantyEndDate.Text) == true)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Warranty End Date !");
                    txtWarrantyEndDate.Focus();
                    return;
                }
            }

            DateTime ewarrantyendDate = DateTime.Now;
            if (string.IsNullOrEmpty(txtWarrantyEndDate.Text) == false)
            {
                ewarrantyendDate = CeaseFireLibrary.GenericConversion.ConvertToDateTime(txtWarrantyEndDate.Text);
                if (ewarrantyendDate.Date == DateTime.MinValue.Date)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Warranty End Date !");
                    txtWarrantyEndDate.Focus();
                    return;
                }
                if (ewarrantyendDate.Date == DateTime.MaxValue.Date)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Warranty End Date !");
                    txtWarrantyEndDate.Focus();
                    return;
                }
            }

            if (ddlUnderMaintenance.SelectedValue.ToUpper() == "YES")
            {
                if (string.IsNullOrEmpty(txtMaintenanceEndDate.Text) == true)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Maintenance End Date !");
                    txtMaintenanceEndDate.Focus();
                    return;
                }
            }

            DateTime emaintenanceendDate = DateTime.Now;
            if (string.IsNullOrEmpty(txtMaintenanceEndDate.Text) == false)
            {
                emaintenanceendDate = CeaseFireLibrary.GenericConversion.ConvertToDateTime(txtMaintenanceEndDate.Text);
                if (emaintenanceendDate.Date == DateTime.MinValue.Date)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Maintenance End Date !");
                    txtMaintenanceEndDate.Focus();
                    return;
                }
                if (emaintenanceendDate.Date == DateTime.MaxValue.Date)
                {
                    MessageBox.Show(Message.MessageType.Critical, "Please Check Maintenance End Date !");
                    txtMaintenanceEndDate.Focus();
                    return;
                }
            }
           
            // The row is fetched through the information library by AssetsID rather than taken
            // from the cached list, so columns this page never sets keep their stored values.
            DataRow dRow = CeaseFireLibrary.InformationManager.GetDataRow("FMS_AssetsManagement", "AssetsID", vsMasterID.ToString());
            dRow["OfficeID"] = OfficeID;
            dRow["ItemGroupID"] = ItemGroupID;
            dRow["AssetsCode"] = txtAssetsCode.Text.Trim().ToUpper();
            dRow["AssetsName"] = txtAssetsName.Text.Trim().ToUpper();
            dRow["Qty"] = txtQty.Text.Trim().ToUpper();
            dRow["AssetsMake"] = txtAssetsMake.Text.Trim().ToUpper();
            dRow["AssetsOwner"] = ddlAssetsOwner.SelectedValue.Trim().ToUpper();
            dRow["Status"] = ddlStatus.SelectedValue.Trim().ToUpper();
            dRow["ExpectedRepairingCost"] = txtExpectedRepairingCost.Text.Trim().ToUpper();

            dRow["SupplierID"] = SupplierID;
            dRow["BillNo"] = txtBillNo.Text.Trim().ToUpper();
            // Unlike insert, an empty box writes DBNull here, because the loaded row still holds
            // the old date and leaving the column unassigned would keep it.
            if (string.IsNullOrEmpty(txtBillDate.Text) == false)
            {
                dRow["BillDate"] = dateTime;
            }
            else dRow["BillDate"] = DBNull.Value;
            dRow["Value"] = txtValue.Text.Trim().ToUpper();
            dRow["Remarks"] = txtRemarks.Text.Trim().ToUpper();

            if (imgUpload.HasFile)
            {

                if (System.IO.Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".jpeg" || System.IO.Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".jpg" || System.IO.Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".png")
                {
                    if (System.Configuration.ConfigurationManager.AppSettings["AssetDocument"] == null)
                    {
                        MessageBox.Show(Message.MessageType.Critical, "Image Path missing in configuration !");
                        txtBranchName.Focus();
                        return;
                    }

                    string imageName = System.IO.Path.GetFileName(imgUpload.PostedFile.FileName);
                    string imageFolder = System.Configuration.ConfigurationManager.AppSettings["AssetDocument"].ToString();
                    string imageSavePath = Server.MapPath("~") + "\\" + imageFolder;
                    if (System.IO.Directory.Exists(imageSavePath) == false)
                    {
                        System.IO.Directory.CreateDirectory(imageSavePath);
                    }
                    // dRow["AssetsID"] is the existing record's ID here. A new upload of the same
                    // file name for the same branch and asset therefore produces the same stored
                    // name as before.
                    string userDefiendName = CeaseFireLibrary.Helper.GetName(txtBranchName.Text).Trim() + "_" + dRow["AssetsID"] + "_" + imageName;
                    string fullPathSave = imageSavePath + "\\" + userDefiendName;
                    if (!IsInFolder(imageSavePath, fullPathSave))
                    {
                        MessageBox.Show(Message.MessageType.Critical, "Please Enter Branch Name !");
                        txtBranchName.Focus();
                        return;
                    }
                    imgUpload.SaveAs(fullPathSave);
                    string savePath = "~/" + imageFolder + "/" + userDefiendName;
                    // DocumentPath changes only when a new file is uploaded; otherwise the stored
                    // path stays as it was.
                    dRow["DocumentPath"] = savePath;
                }
                else
                {
                    MessageBox.Show(Message.MessageType.Critical, "Ony JPG/JPEG/PNG allowed !");
                    return;
                }
                ;
            }

            dRow["UnderWarranty"] = ddlUnderWarranty.SelectedValue.Trim().ToUpper();
            if (string.IsNullOrEmpty(txtWarrantyEndDate.Text) == false)
            {
                dRow["WarrantyEndDate"] = ewarrantyendDate;
            }
            else dRow["WarrantyEndDate"] = DBNull.Value;

            dRow["UnderMaintenance"] = ddlUnderMaintenance.SelectedValue.Trim().ToUpper();

            if (string.IsNullOrEmpty(txtMaintenanceEndDate.Text) == false)
            {
                dRow["MaintenanceEndDate"] = emaintenanceendDate;
            }
            else dRow["MaintenanceEndDate"] = DBNull.Value;


            dRow["VendorID"] = VendorID;
            dRow["VendorPhone"] = txtVendorPhone.Text.Trim().ToUpper();
            // Active comes from the checkbox, which ViewRecord set from the list's Active column.
            dRow["IsActive"] = chkIsActive.Checked;

            CeaseFireLibrary.TransactionManager.Update(dRow, "FMS_AssetsManagement");


                // After a successful update, the form returns to insert mode and the list card is
                // shown again with refreshed data.
                MessageBox.Show(Message.MessageType.Information, "Record updated successfully !");
            
                ClearControl();
                SetCtrlFocus();
                GetData();
                FillGridView();
                cardInput.Visible = false;
                cardList.Visible = true;
                txtSearch.Focus();

        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.Message);
        }
    }
    #endregion
    #endregion

    #region Control Action
    /// <summary>
    /// Discards the form input without saving, returns to insert mode and shows the list. The
    /// cached list is not reloaded.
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
            txtSearch.Focus();
        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.Message);
        }
    }
    /// <summary>
    /// Only switches cards; the form keeps whatever state ClearControl or the last cancel left it
    /// in.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            cardInput.Visible = true;
            cardList.Visible = false;
            txtBranchName.Focus();
        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.Message);
        }
    }

    /// <summary>
    /// The link's CommandArgument carries the AssetsID. It must become vsMasterID before ViewRecord
    /// runs, because ViewRecord looks the row up by it.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lbtn = sender as LinkButton;
            vsMasterID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lbtn.CommandArgument);
            ViewRecord();

            // The buttons are swapped before SetCtrlFocus so that Enter on the vendor phone box
            // reaches Update. The Active row is shown only in edit mode.
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            this.trActive.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = true;
            cardList.Visible = false;
            txtBranchName.Focus();
        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.ToString());
        }
    }

    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            if (e.CommandName.ToUpper() == "VIEW" || e.CommandName.ToUpper() == "DELETE" || e.CommandName.ToUpper() == "EDIT" || e.CommandName.ToUpper() == "UPDATE")
            {
                LinkButton lbtn = (LinkButton)e.CommandSource;
                string name = lbtn.Text;

            }
        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.Message);
        }
    }
    /// <summary>
    /// Sets the new page before rebinding. FillGridView reapplies the current search text, so
    /// paging moves through the filtered rows.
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
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.Message);
        }
    }

    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // Hides the fourth and twenty-fifth cells in header and data rows alike, so the
            // headers stay aligned with the data. Which columns these are depends on the column
            // order of the bound table.
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
            {
                e.Row.Cells[3].Visible = false;
                e.Row.Cells[24].Visible = false;
            }
        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.Message);
        }
    }
    #endregion

    #region Recall
    /// <summary>
    /// Fills the form from the cached list row whose AssetsID matches vsMasterID. The cache uses
    /// display column names with spaces, unlike the database names used by Save and Update. When no
    /// row matches, the form is left unchanged.
    /// </summary>
    private void ViewRecord()
    {
        try
        {
            DataRow[] dRow = vsMasterDataSet.Tables[0].Select("[AssetsID]= '" + vsMasterID + "'");
            if (dRow != null && dRow.Length > 0)
            {
                txtBranchName.Text = dRow[0]["Branch Name"].ToString();
                // Branch, supplier and vendor come back as display text. Save and Update later
                // resolve that text to IDs through GetCode, so it must keep the format those
                // lookups accept.
                txtAssetsGroup.Text = dRow[0]["Assets Group"].ToString();
                txtAssetsCode.Text = dRow[0]["Assets Code"].ToString();
                txtAssetsName.Text = dRow[0]["Assets Name"].ToString();
                txtQty.Text = dRow[0]["Qty"].ToString();
                txtAssetsMake.Text = dRow[0]["Assets Make"].ToString();
                // Setting SelectedValue to a value missing from the drop-down throws, which ends
                // the fill and shows the full exception text.
                ddlAssetsOwner.SelectedValue = dRow[0]["Assets Owner"].ToString();
                ddlStatus.SelectedValue = dRow[0]["Status"].ToString();
                txtExpectedRepairingCost.Text = dRow[0]["Expected Repairing Cost"].ToString();
                txtSupplierName.Text = dRow[0]["Supplier Name"].ToString();
                txtBillNo.Text = dRow[0]["Bill No"].ToString();
                // Dates are shown as the cached column's ToString text, and Save or Update must
                // parse that text back through ConvertToDateTime.
                txtBillDate.Text = dRow[0]["Bill Date"].ToString();
                txtValue.Text = dRow[0]["Value"].ToString();
                txtRemarks.Text = dRow[0]["Remarks"].ToString();
                ddlUnderWarranty.SelectedValue = dRow[0]["Under Warranty"].ToString();

                // The comparison with NO is exact and case-sensitive. Any other value, including
                // an empty one, shows the stored end date.
                if (dRow[0]["Under Warranty"].ToString() == "NO")
                {
                    txtWarrantyEndDate.Text = string.Empty;
                }
                else
                {
                    txtWarrantyEndDate.Text = dRow[0]["Warranty End Date"].ToString();
                }

                ddlUnderMaintenance.SelectedValue = dRow[0]["Under Maintenance"].ToString();

                if (dRow[0]["Under Maintenance"].ToString() == "NO")
                {
                    txtMaintenanceEndDate.Text = string.Empty;
                }
                else
                {
                    txtMaintenanceEndDate.Text = dRow[0]["Maintenance End Date"].ToString();
                }




                txtVendorName.Text = dRow[0]["Vendor Name"].ToString();
                txtVendorPhone.Text = dRow[0]["Vendor Phone"].ToString();

                // The Active column is compared case-insensitively with YES; any other value
                // unchecks the box.
                if (dRow[0]["Active"].ToString().ToUpper() == "YES")
                {
                    this.chkIsActive.Checked = true;
                }
                else
                {
                    this.chkIsActive.Checked = false;
                }
                txtBranchName.Focus();
                SetCtrlFocus();


            }
        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.ToString());
        }
    }

    private void DisableEnable(bool flag)
    {

    }

    /// <summary>
    /// Resolves both paths with Path.GetFullPath, which collapses .. segments, then checks
    /// case-insensitively that the file path starts with the folder plus one separator. With folder
    /// C:\site\Docs, the root is C:\site\Docs\, so C:\site\Docs\A_1_x.png passes, while
    /// C:\site\Docs2\x.png and C:\site\Docs\..\x.png fail.
    /// </summary>
    private static bool IsInFolder(string folder, string path)
    {
        // Trimming and then re-adding the separator makes the root end in exactly one separator,
        // whether or not the setting had one. Without it, a sibling folder sharing the prefix
        // would also match.
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    #endregion

    #region Export

    /// <summary>
    /// Exports the cached list to Excel, filtered with the same prefix search as the grid. A
    /// serial-number column is added first, and the ID and image path columns are removed.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                // Clone copies only the schema, so a search that matches nothing exports a sheet
                // with headers and no rows.
                DataTable dtExport = vsMasterDataSet.Tables[0].Clone();
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    string search = txtSearch.Text.Replace("'", "''");
                    DataRow[] foundrow = vsMasterDataSet.Tables[0].Select("[Assets Code] like '" + search + "%' or " +
                                                                       "[Branch Name] like '" + search + "%' or " +
                                                                       "[Warranty End Date] like '" + search + "%'");
                    if (foundrow != null && foundrow.Length > 0)
                    {
                        dtExport = foundrow.CopyToDataTable();
                    }
                }
                else
                {
                    // Copy takes the rows as well. The column added and removed below therefore
                    // never touch the cached table.
                    dtExport = vsMasterDataSet.Tables[0].Copy();
                }

                // SL# is inserted as the first column and numbered from 1 in row order; three rows
                // get 1, 2 and 3.
                dtExport.Columns.Add("SL#", typeof(Int32)).SetOrdinal(0);
                for (int i = 0; i < dtExport.Rows.Count; i++)
                {
                    dtExport.Rows[i]["SL#"] = i + 1;
                }

                CeaseFireLibrary.Helper.DeleteColumn(dtExport, "AssetsID");
                CeaseFireLibrary.Helper.DeleteColumn(dtExport, "AssetsImagePath");
                CeaseFireLibrary.ExportToExcel.ConvertDtToExcel(dtExport, "AssetsMaster", "");
            }
        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.Message);
        }
    }
    #endregion


    #region Search

    /// <summary>
    /// FillGridView reads the search box itself, so this only rebinds; an empty box shows the full
    /// list.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.Message);
            txtSearch.Focus();
        }
    }


    #endregion

    #region Image Process

    /// <summary>
    /// Opens the stored image in a popup by turning its saved app-relative path into an absolute
    /// URL on the current host.
    /// </summary>
    protected void lbtnOpenfile_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lbtn = sender as LinkButton;
            string filename = lbtn.CommandArgument.ToString();

            // An empty CommandArgument means the row has no stored image path.
            if (string.IsNullOrEmpty(filename))
            {
                MessageBox.Show(Message.MessageType.Critical, "No Image Found !");
                return;
            }

            string url = System.Web.HttpContext.Current.Request.Url.Authority; // HOST NAME == IIS LOCATION
            string filename2 = filename.Remove(0, 1);
            string fileLocation = "http://" + url + filename2;

            if (!string.IsNullOrEmpty(fileLocation))
            {
                // The URL is encoded as a JavaScript string before it goes inside the quoted
                // argument. A fresh Guid key lets each click register its own script block.
                ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), Guid.NewGuid().ToString(), "OpenNewPopUpWindow('" + HttpUtility.JavaScriptStringEncode(fileLocation) + "',520,300,'');", true);
            }
        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.ToString());
        }
    }
    #endregion


    /// <summary>
    /// Choosing NO clears the warranty date and moves focus on to the maintenance drop-down; any
    /// other choice focuses the date box.
    /// </summary>
    protected void ddlUnderWarranty_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (ddlUnderWarranty.SelectedValue.ToUpper() == "NO")
            {
                txtWarrantyEndDate.Text = string.Empty;
                ddlUnderMaintenance.Focus();
            }
            else
            {
                txtWarrantyEndDate.Focus();
            }
        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.ToString());
        }
    }
    /// <summary>
    /// Follows the same pattern for maintenance, with NO moving focus on to the vendor name box.
    /// </summary>
    protected void ddlUnderMaintenance_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (ddlUnderMaintenance.SelectedValue.ToUpper() == "NO")
            {
                txtMaintenanceEndDate.Text = string.Empty;
                txtVendorName.Focus();
            }
            else
            {
                txtMaintenanceEndDate.Focus();
            }

        }
        catch (Exception exc)
        {
            MessageBox.Show(Message.MessageType.Critical, exc.ToString());
        }
    }
}
