/*
 * Runs an office rent screen that lists, searches, adds, edits and exports rent records, switching
 * between a list card and an input card. On the first request GetData caches the records in view
 * state and FillGridView binds them, filtered by the search box when it has text. Save builds a
 * new row and Update rewrites the stored row whose key lnkUpdate_Click placed in vsMasterID;
 * either can also store an uploaded JPG or PNG under a configured folder. Paging, editing and
 * export all read the cached dataset, so GetData must run before them and again after every save
 * or update to show changes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using CeaseFireLibrary;
public partial class FMS_OfficeRentManagement : System.Web.UI.Page
{
    /// <summary>
    /// View-state key under which the loaded rent dataset is kept between postbacks.
    /// </summary>
    private const string kMasterDataSet = "vsMasterDataSet";
    /// <summary>
    /// View-state key for the RentID of the record being edited; no value there means no record is
    /// selected.
    /// </summary>
    private const string kMasterID = "vsMasterID";

    #region  Property
    /// <summary>
    /// The getter rebuilds the Guid from the stored value's string form and returns Guid.Empty when
    /// nothing is stored, which btnUpdate_Click treats as no selected record.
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
        set
        {
            ViewState[kMasterID] = value;
        }
    }

    /// <summary>
    /// The whole dataset rides in view state, so paging, search, edit and export work on the copy
    /// GetData last loaded; the getter returns null when nothing is stored or the stored object is
    /// not a DataSet.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (ViewState[kMasterDataSet] != null)
            {
                return (ViewState[kMasterDataSet] as DataSet);
            }
            return null;
        }
        set
        {
            ViewState[kMasterDataSet] = value;
        }
    }

    #endregion

    #region (Events-Page)

    /// <summary>
    /// The session check runs on every request. SetCtrlFocus also runs on every request, since the
    /// Enter-key target for Remarks depends on which button is visible now. The message box is
    /// hidden first so a message shows only on the request that raises it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }

            SetCtrlFocus();
            MessageBox.Visible = false;
            // First request only: load and bind the list, show the list card and put the form in
            // add mode.
            if (!Page.IsPostBack)
            {
                // The header text is replaced only when the lookup returns a non-empty name.
                string strHeaderName = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(strHeaderName))
                {
                    lblheader.Text = strHeaderName;
                }

                CardVisible(true);
                GetData();
                FillGridView();
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                trActive.Visible = false;
                txtBranchName.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    #endregion

    #region (Private Function)

    /// <summary>
    /// Shows exactly one card: true shows the list and hides the input form, false does the
    /// reverse.
    /// </summary>
    private void CardVisible(Boolean flag)
    {
        try
        {
            cardInput.Visible = !flag;
            cardList.Visible = flag;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Function Get Data
    /// </summary>

    private void GetData()
    {
        try
        {
            // If the load throws, the assignment is not reached and the previously cached dataset
            // stays in place.
            vsMasterDataSet = InformationManager.GetOfficeRentManagement();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Function Fill Grid View
    /// </summary>

    private void FillGridView()
    {
        try
        {
            // With no dataset, no tables or an empty first table, the grid is bound to nothing and
            // the export link is hidden.
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Single quotes are doubled so the text stays inside the filter's quoted
                    // literal; a search for O'Neil becomes O''Neil.
                    string strSearch = txtSearch.Text.Replace("'", "''");
                    // Prefix match on either column: searching AB returns rows whose office name
                    // or landlord name begins with AB.
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Office Name] like '" + strSearch + "%' or [Landlord Name] like '" + strSearch + "%'");
                    if (dr != null && dr.Length > 0)
                    {
                        // CopyToDataTable throws on an empty array, which is why the length is
                        // checked first.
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
                    // With no search text the whole dataset is bound; the grid takes its first
                    // table.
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
    /// Wires the Enter key through the form fields in entry order. The final hop from Remarks
    /// depends on button visibility, so it must be called again after save or update mode changes.
    /// </summary>
    private void SetCtrlFocus()
    {
        // For Save
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBranchName, txtLandlordName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtLandlordName, txtOfficeArea);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtOfficeArea, txtContractStartDate);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtContractStartDate, txtRenewalDate);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtRenewalDate, txtRentAmount);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtRentAmount, txtSecurityDeposit);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtSecurityDeposit, txtIncreaseTerm);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtIncreaseTerm, txtIncreasePersentage);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtIncreasePersentage, txtRemarks);

        // Decided at call time: after lnkUpdate_Click hides htmlSave, the following call sends
        // Enter in Remarks to htmlUpdate.
        if (htmlSave.Visible)
        {
            EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtRemarks, htmlSave);
        }
        else
        {
            EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtRemarks, htmlUpdate);
        }

        // For Search
        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }

    /// <summary>
    /// Returns the form to add mode. Clearing vsMasterID makes a later update ask for a record
    /// again, and the branch detail labels are emptied with the inputs; the checkbox and file
    /// upload are left untouched.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        htmlSave.Visible = true;
        trActive.Visible = false;
        vsMasterID = System.Guid.Empty;
        txtBranchName.Text = string.Empty;
        lblBranchAddress.Text = string.Empty;
        lblBranchType.Text = string.Empty;
        lblCity.Text = string.Empty;
        lblState.Text = string.Empty;
        lblParentOffice.Text = string.Empty;
        txtLandlordName.Text = string.Empty;
        txtOfficeArea.Text = string.Empty;
        txtContractStartDate.Text = string.Empty;
        txtRenewalDate.Text = string.Empty;
        txtRentAmount.Text = string.Empty;
        txtSecurityDeposit.Text = string.Empty;
        txtIncreaseTerm.Text = string.Empty;
        txtIncreasePersentage.Text = string.Empty;
        txtRemarks.Text = string.Empty;
        txtBranchName.Focus();
    }
    #endregion


    #region (Event-Button Click)

    /// <summary>
    /// Checks the inputs in a fixed order, stopping at the first failure with a message and focus
    /// on that field. Only when all pass is a row built, an optional image stored and the record
    /// saved.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // The branch text is resolved to an office key through its code part; text that
            // resolves to nothing gives Guid.Empty and is rejected.
            Guid vOfficeID = PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            if (vOfficeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Branch Name !");
                txtBranchName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtLandlordName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Landlord Name !");
                txtLandlordName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtOfficeArea.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Office Area !");
                txtOfficeArea.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtContractStartDate.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Contract Start Date !");
                txtContractStartDate.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtRenewalDate.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Renewal Date !");
                txtRenewalDate.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtRentAmount.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Rent Amount !");
                txtRentAmount.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtSecurityDeposit.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Security Deposit !");
                txtSecurityDeposit.Focus();
                return;
            }


            // A converted date equal to the minimum or maximum DateTime is treated as unparsable
            // input and rejected.
            DateTime vContractStartDate = GenericConversion.ConvertToDateTime(txtContractStartDate.Text);
            if (vContractStartDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Contract Start Date !");
                txtContractStartDate.Focus();
                return;
            }
            else if (vContractStartDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Contract Start Date !");
                txtContractStartDate.Focus();
                return;
            }

            DateTime vRenewalDate = GenericConversion.ConvertToDateTime(txtRenewalDate.Text);
            if (vRenewalDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Renewal Date !");
                txtRenewalDate.Focus();
                return;
            }
            else if (vRenewalDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Renewal Date !");
                txtRenewalDate.Focus();
                return;
            }

            // Among the increase fields only the percentage is required; the term may be blank and
            // is converted to an integer.
            if (string.IsNullOrEmpty(txtIncreasePersentage.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Increase Persentage (%) !");
                txtIncreasePersentage.Focus();
                return;
            }


            // The new row gets a fresh RentID, which also goes into the uploaded file's name. All
            // text fields except the percentage are trimmed and upper-cased.
            DataRow dr = TransactionManager.CreateDataRow("FMS_OfficeRentManagement");
            dr["RentID"] = Guid.NewGuid();
            dr["OfficeID"] = vOfficeID;
            dr["LandlordName"] = txtLandlordName.Text.Trim().ToUpper();
            dr["OfficeArea"] = txtOfficeArea.Text.Trim().ToUpper();
            dr["ContractStartDate"] = vContractStartDate;
            dr["RenewalDate"] = vRenewalDate;
            dr["RentAmount"] = txtRentAmount.Text.Trim().ToUpper();
            dr["SecurityDeposit"] = txtSecurityDeposit.Text.Trim().ToUpper();
            dr["IncreaseTerm"] = GenericConversion.ConvertToInt32(txtIncreaseTerm.Text);
            dr["IncreasePersentage"] = txtIncreasePersentage.Text.Trim();
            dr["Remarks"] = txtRemarks.Text.Trim().ToUpper();
            // New records always start active; the checkbox is read only by btnUpdate_Click.
            dr["IsActive"] = true;

            // An upload is optional. The extension check is case-insensitive, so .JPG passes, and
            // any other type ends the save before a file is written or a record stored.
            if (imgUpload.HasFile)
            {
                if (Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".jpeg" || Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".jpg" 
                    || Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".png")
                {
                    // A missing setting ends the save before any file is written or the record
                    // stored.
                    if (ConfigurationManager.AppSettings["RentDocument"] == null)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Image Path missing in configuration !");
                        txtBranchName.Focus();
                        return;
                    }

                    string strFileName = Path.GetFileName(imgUpload.PostedFile.FileName);
                    string strFilePath = ConfigurationManager.AppSettings["RentDocument"].ToString();
                    // Physical folder under the site root, created when it does not exist yet.
                    string strPath = Server.MapPath("~") + "\\" + strFilePath;
                    if (!Directory.Exists(strPath))
                    {
                        Directory.CreateDirectory(strPath);
                    }

                    string strBranchName = Helper.GetName(txtBranchName.Text).Trim();
                    // The stored name is the branch name part, the record's key and the uploaded
                    // file name, joined by underscores. With the setting RentDocs, branch X and file
                    // a.jpg, the file is written as <root>\RentDocs\X_<RentID>_a.jpg and recorded as
                    // ~/RentDocs/X_<RentID>_a.jpg.
                    string newname = strBranchName + "_" + dr["RentID"] + "_" + strFileName;

                    string path = strPath + "\\" + newname;
                    // The file is written to disk before TransactionManager.Save is called below.
                    imgUpload.SaveAs(path);
                    // The stored path is app-relative with forward slashes, unlike the backslash
                    // path used for writing.
                    string strPath1 = ("~/" + strFilePath + "/" + newname).ToString();
                    dr["DocumentPath"] = strPath1;
                }
                else
                {
                    MessageBox.Show(Message.MessageType.Error, "Ony JPG/JPEG/PNG allowed !");
                    return;
                }
            }

            // After a successful save the form is cleared and the list reloaded so the new row
            // appears; the input card stays open for the next entry.
            TransactionManager.Save(dr, "FMS_OfficeRentManagement");

            MessageBox.Show(Message.MessageType.Information, "Record added successfully !");

            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            txtBranchName.Focus();
        }
        catch (Exception ex)
        {
            // On failure the list is reloaded; a second failure here is swallowed so the original
            // error message is the one shown.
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
    /// Repeats btnSave_Click's checks after first requiring a record chosen through
    /// lnkUpdate_Click. It loads the stored row by RentID, overwrites its fields and takes IsActive
    /// from the checkbox, while RentID itself stays the same.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {

            if (vsMasterID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtBranchName.Focus();
                return;
            }

            Guid vOfficeID = PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            if (vOfficeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Branch Name !");
                txtBranchName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtLandlordName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Landlord Name !");
                txtLandlordName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtOfficeArea.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Office Area !");
                txtOfficeArea.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtContractStartDate.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Contract Start Date !");
                txtContractStartDate.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtRenewalDate.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Renewal Date !");
                txtRenewalDate.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtRentAmount.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Rent Amount !");
                txtRentAmount.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtSecurityDeposit.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Security Deposit !");
                txtSecurityDeposit.Focus();
                return;
            }


            DateTime vContractStartDate = GenericConversion.ConvertToDateTime(txtContractStartDate.Text);
            if (vContractStartDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Contract Start Date !");
                txtContractStartDate.Focus();
                return;
            }
            else if (vContractStartDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Contract Start Date !");
                txtContractStartDate.Focus();
                return;
            }

            DateTime vRenewalDate = GenericConversion.ConvertToDateTime(txtRenewalDate.Text);
            if (vRenewalDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Renewal Date !");
                txtRenewalDate.Focus();
                return;
            }
            else if (vRenewalDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Renewal Date !");
                txtRenewalDate.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtIncreasePersentage.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Increase Persentage (%) !");
                txtIncreasePersentage.Focus();
                return;
            }

            // The row comes from the store by RentID, not from the cached dataset, so the update
            // applies to the stored record.
            DataRow dr = InformationManager.GetDataRow("FMS_OfficeRentManagement", "RentID", vsMasterID.ToString());
            dr["OfficeID"] = vOfficeID;
            dr["LandlordName"] = txtLandlordName.Text.Trim().ToUpper();
            dr["OfficeArea"] = txtOfficeArea.Text.Trim().ToUpper();
            dr["ContractStartDate"] = vContractStartDate;
            dr["RenewalDate"] = vRenewalDate;
            dr["RentAmount"] = txtRentAmount.Text.Trim().ToUpper();
            dr["SecurityDeposit"] = txtSecurityDeposit.Text.Trim().ToUpper();
            dr["IncreaseTerm"] = GenericConversion.ConvertToInt32(txtIncreaseTerm.Text);
            dr["IncreasePersentage"] = txtIncreasePersentage.Text.Trim();
            dr["Remarks"] = txtRemarks.Text.Trim().ToUpper();
            dr["IsActive"] = chkIsActive.Checked;

            if (imgUpload.HasFile)
            {
                if (Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".jpeg" || Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".jpg"
                    || Path.GetExtension(imgUpload.FileName.ToString()).ToLower() == ".png")
                {
                    if (ConfigurationManager.AppSettings["RentDocument"] == null)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Image Path missing in configuration !");
                        txtBranchName.Focus();
                        return;
                    }

                    string strFileName = Path.GetFileName(imgUpload.PostedFile.FileName);
                    string strFilePath = ConfigurationManager.AppSettings["RentDocument"].ToString();
                    string strPath = Server.MapPath("~") + "\\" + strFilePath;
                    if (!Directory.Exists(strPath))
                    {
                        Directory.CreateDirectory(strPath);
                    }

                    string strBranchName = Helper.GetName(txtBranchName.Text).Trim();
                    // The existing RentID is used, so a file replaced during edit carries the same
                    // key as the record.
                    string newname = strBranchName + "_" + dr["RentID"] + "_" + strFileName;

                    string path = strPath + "\\" + newname;
                    imgUpload.SaveAs(path);
                    string strPath1 = ("~/" + strFilePath + "/" + newname).ToString();
                    dr["DocumentPath"] = strPath1;
                }
                else
                {
                    MessageBox.Show(Message.MessageType.Error, "Ony JPG/JPEG/PNG allowed !");
                    return;
                }
            }

            // After a successful update the form is cleared, the list reloaded and the list card
            // shown again, unlike after a save.
            TransactionManager.Update(dr, "FMS_OfficeRentManagement");

            MessageBox.Show(Message.MessageType.Information, "Record updated successfully !");

            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            CardVisible(true);
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtBranchName.Focus();
        }
    }

    /// <summary>
    /// Discards the form and returns to the list; DisableEnable(true) makes every input editable
    /// again.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            ClearControl();
            CardVisible(true);
            SetCtrlFocus();
            DisableEnable(true);
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtBranchName.Focus();
        }
    }

    /// <summary>
    /// Only switches to the input card; add or update mode is set by Page_Load, ClearControl and
    /// lnkUpdate_Click.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            CardVisible(false);
            txtBranchName.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// The clicked link's CommandArgument carries the RentID. It must be stored in vsMasterID
    /// before ViewRecord, which looks the row up by it; SetCtrlFocus follows the visibility switch
    /// so Enter in Remarks reaches Update.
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
            cardInput.Visible = true;
            cardList.Visible = false;
            txtBranchName.Focus();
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
            if (e.CommandName.ToUpper() == "VIEW")
            {
                string s = ((LinkButton)(e.CommandSource)).Text;
            }

            if (e.CommandName.ToUpper() == "DELETE")
            {
                string s = ((LinkButton)(e.CommandSource)).Text;
            }

            if (e.CommandName.ToUpper() == "EDIT")
            {
                string s = ((LinkButton)(e.CommandSource)).Text;
            }

            if (e.CommandName.ToUpper() == "UPDATE")
            {
                string s = ((LinkButton)(e.CommandSource)).Text;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Paging rebinds through FillGridView, so the current search filter stays applied on the new
    /// page.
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
    /// Hides cell index 2 in the header and every data row, so that column takes part in binding
    /// but is not displayed.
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
        }
    }
    #endregion

    #region (Helper)

    /// <summary>
    /// Finds the selected row in the cached dataset by vsMasterID and copies it into the form,
    /// looking up branch details again from the office name's code. If no row matches, the form is
    /// left as it was.
    /// </summary>
    private void ViewRecord()
    {
        try
        {
            DataRow[] selectedRow = vsMasterDataSet.Tables[0].Select("[RentID]= '" + vsMasterID + "'");

            if (selectedRow != null && selectedRow.Length > 0)
            {
                txtBranchName.Text = selectedRow[0]["Office Name"].ToString();

                DataRow drOffice = InformationManager.GetOfficeDetailByID(PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text)));

                lblParentOffice.Text = drOffice["Parent Office Name"].ToString();
                lblBranchAddress.Text = drOffice["Branch Address"].ToString();
                lblBranchType.Text = drOffice["Branch Type"].ToString();
                lblCity.Text = drOffice["City Name"].ToString();
                // State and pincode share one label joined by a tilde, as in
                // txtBranchName_TextChanged.
                lblState.Text = drOffice["State Name"].ToString() + "~" + drOffice["Pincode"].ToString();

                txtLandlordName.Text = selectedRow[0]["Landlord Name"].ToString();
                txtOfficeArea.Text = selectedRow[0]["Office Area"].ToString();
                // The list shows dd/MM/yyyy; formatting with the invariant culture keeps the slashes
                // literal whatever the server culture is.
                txtContractStartDate.Text = GenericConversion.ConvertToDateTime(selectedRow[0]["Contract Start Date"].ToString()).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                txtRenewalDate.Text = GenericConversion.ConvertToDateTime(selectedRow[0]["Renewal Date"].ToString()).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                txtRentAmount.Text = selectedRow[0]["Rent Amount"].ToString();
                txtSecurityDeposit.Text = selectedRow[0]["Security Deposit"].ToString();
                txtIncreaseTerm.Text = selectedRow[0]["Increase Term"].ToString();
                txtIncreasePersentage.Text = selectedRow[0]["Increase Persentage (%)"].ToString();
                txtRemarks.Text = selectedRow[0]["Remarks"].ToString();

                // The Active column is compared as upper-cased text; any value other than YES
                // leaves the box unchecked.
                if (selectedRow[0]["Active"].ToString().ToUpper() == "YES")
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
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }


    /// <summary>
    /// Sets the enabled state of every input, detail label, the checkbox and the upload together;
    /// every call shown passes true.
    /// </summary>
    private void DisableEnable(Boolean flag)
    {
        txtBranchName.Enabled = flag;
        lblBranchAddress.Enabled = flag;
        lblBranchType.Enabled = flag;
        lblCity.Enabled = flag;
        lblState.Enabled = flag;
        lblParentOffice.Enabled = flag;
        txtLandlordName.Enabled = flag;
        txtOfficeArea.Enabled = flag;
        txtContractStartDate.Enabled = flag;
        txtRenewalDate.Enabled = flag;
        txtRentAmount.Enabled = flag;
        txtSecurityDeposit.Enabled = flag;
        txtIncreaseTerm.Enabled = flag;
        txtIncreasePersentage.Enabled = flag;
        txtRemarks.Enabled = flag;
        chkIsActive.Enabled = flag;
        imgUpload.Enabled = flag;
    }
    #endregion

    #region (Export)
    /// <summary>
    /// Exports the list as an Excel sheet, using the same search filter as FillGridView, with a
    /// serial column added in front and the RentID column removed.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                // Clone copies only the schema, so a search with no matches exports just the
                // column headers.
                DataTable dt = vsMasterDataSet.Tables[0].Clone();
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    string strSearch = txtSearch.Text.Replace("'", "''");
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Office Name] like '" + strSearch + "%' or [Landlord Name] like '" + strSearch + "%'");
                    if (dr != null && dr.Length > 0)
                    {
                        dt = dr.CopyToDataTable();
                    }
                }
                else
                {
                    dt = vsMasterDataSet.Tables[0].Copy();
                }

                //new column added to datatable as sl no
                dt.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                // Numbers follow row order starting at one: three rows get 1, 2 and 3.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["SL#"] = i + 1;
                }

                // The key column is removed only after numbering, leaving the serial column first.
                Helper.DeleteColumn(dt, "RentID");
                ExportToExcel.ConvertDtToExcel(dt, "OfficeRentMaster", string.Empty);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion

    /// <summary>
    /// Search only rebinds; FillGridView reads the filter text from the search box itself.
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
    /// Event For TextBox Chnaged For Brach Name
    /// For Detail Of The Branch
    /// </summary>

    protected void txtBranchName_TextChanged(object sender, EventArgs e)
    {
        // Resolves the branch text to an office key and fills the read-only branch detail labels;
        // an unresolved name shows an error and leaves the labels unchanged.
        try
        {
            Guid vOfficeID = PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            if (vOfficeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Branch Name !");
                txtBranchName.Focus();
                return;
            }

            DataRow drOffice = InformationManager.GetOfficeDetailByID(vOfficeID);

            lblParentOffice.Text = drOffice["Parent Office Name"].ToString();
            lblBranchAddress.Text = drOffice["Branch Address"].ToString();
            lblBranchType.Text = drOffice["Branch Type"].ToString();
            lblCity.Text = drOffice["City Name"].ToString();
            // State and pincode are joined by a tilde, matching ViewRecord.
            lblState.Text = drOffice["State Name"].ToString() + "~" + drOffice["Pincode"].ToString();
            txtLandlordName.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
}
