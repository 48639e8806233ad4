/*
 * Runs a Web Forms page that lists bill entries, filters them by bill type, exports them to Excel,
 * and adds new bills with an uploaded image. InformationManager.GetBillEntry loads the entries
 * into a DataSet kept in ViewState, and every later postback (search, paging, export, viewing one
 * record) reads that cached copy. GetData is the only thing that refreshes it. Saving validates
 * the form in a fixed order, writes the image under the configured folder, stores the row through
 * TransactionManager, then reloads and rebinds the list. Two panels, cardList and cardInput, are
 * toggled so that only the list or the form is visible at a time.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CeaseFireLibrary;
using AjaxControlToolkit;
using System.IO;

public partial class FMS_BillEntry : System.Web.UI.Page
{
    #region Property
    /// <summary>
    /// ViewState keys for the cached bill list and for the key of the record opened from the grid.
    /// </summary>
    const string kMasterDataSet = "vsMasterDataSet";
    const string kMasterID = "vsMasterID";

    /// <summary>
    /// The key goes into ViewState as a Guid and is read back by parsing its string form. When
    /// nothing is stored it returns Guid.Empty, and ClearControl sets that value to mark that no
    /// record is selected.
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            if (ViewState[kMasterID] != null)
                return new Guid(ViewState[kMasterID].ToString());
            return Guid.Empty;
        }
        set
        {
            ViewState[kMasterID] = value;
        }
    }

    /// <summary>
    /// The whole result of GetBillEntry lives in ViewState, so it survives postbacks without
    /// another database call. It yields null both when nothing is stored and when the stored value
    /// is not a DataSet.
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

    # region Eevent List

  
    /// <summary>
    /// Users without a company name in the session are sent to the login page before anything else
    /// runs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // Enter-key navigation is attached on every request, postbacks included, not only on
            // first load.
            SetCtrlFocus();
            // The message box is hidden at the start of each request, so a message shows only on
            // the request that calls Show.
            MessageBox.Visible = false;
            if (!Page.IsPostBack)
            {

                string menu = CeaseFireLibrary.Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(menu))
                {
                    this.lblheader.Text = menu;
                }
                // On first load only, the page shows the list panel, loads the data and binds the
                // grid.
                Card(true);
                GetData();
                FillGridView();
                htmlSave.Visible = true;
                txtSearch.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }    
    /// <summary>
    /// Passing true shows the list and hides the input form; passing false does the reverse.
    /// </summary>
    private void Card(Boolean flag)
    {
        cardInput.Visible = !flag;
        cardList.Visible = flag;
    }
    private void GetData()
    {
        try
        {
            // If loading fails, the error is shown and the previously cached DataSet stays in
            // place.
            vsMasterDataSet = InformationManager.GetBillEntry();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Binds the grid from the cached DataSet in one of three ways: nothing when there are no rows,
    /// the prefix-filtered rows when search text is present, or the whole set otherwise. The export
    /// link is visible only when rows were bound.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Single quotes are doubled so the Select expression stays valid. For example,
                    // a search for O'Ne becomes the filter [Bill Type] like 'O''Ne%'.
                    DataRow[] dRow = vsMasterDataSet.Tables[0].Select(@"[Bill Type] like '" + txtSearch.Text.Replace("'", "''") + @"%'");
                    if (dRow != null && dRow.Length > 0)
                    {                      
                        // CopyToDataTable throws when given no rows, which is why the length check
                        // comes first.
                        grdMasterView.DataSource = dRow.CopyToDataTable();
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
                    // Binding the whole DataSet lets the GridView use its first table.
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
    /// Chains the Enter key through the form fields in entry order, from branch to remarks. In the
    /// search box, Enter triggers the search button.
    /// </summary>
    private void SetCtrlFocus()
    {
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBranchName, txtBillType);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillType, txtVendorName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtVendorName, txtBillNo);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillNo, txtBillDate);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillDate, txtBillPeriodFrom);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillPeriodFrom, txtBillPeriodTo);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillPeriodTo, txtBillDueDate);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillDueDate, txtBillAmount);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillAmount, txtRemarks);
        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }
   
    /// <summary>
    /// Resets the form for a new entry. It clears the selected key, shows the save area again and
    /// puts focus on the first field.
    /// </summary>
    private void ClearControl()
    {
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;
        txtBranchName.Text = string.Empty;
        txtBillType.Text = string.Empty;
        txtVendorName.Text = string.Empty;
        txtBillNo.Text = string.Empty;
        txtBillDate.Text = string.Empty;
        txtBillPeriodFrom.Text = string.Empty;
        txtBillPeriodTo.Text = string.Empty;
        txtBillDueDate.Text = string.Empty;
        txtBillAmount.Text = string.Empty;
        txtRemarks.Text = string.Empty;     

        txtBranchName.Focus();
    }
    /// <summary>
    /// Each check shows a message and returns before anything is written. Branch and vendor text
    /// pass through Helper.GetCode before lookup, while bill type is looked up by its raw text. A
    /// returned Guid.Empty means no match was found.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            Guid officeID = PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            if (officeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Branch Name !");
                txtBranchName.Focus();
                return;
            }
            Guid billtypeID = PKMaster.GetBillType(txtBillType.Text);
            if (billtypeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Bill Type !");
                txtBillType.Focus();
                return;
            }

            Guid vendorID = PKMaster.GetVendorID(Helper.GetCode(txtVendorName.Text));
            if (vendorID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Vendor Name !");
                txtVendorName.Focus();
                return;
            }
            // Only emptiness is checked for the bill number; any non-empty text is accepted.
            if (string.IsNullOrEmpty(txtBillNo.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Bill No !");
                txtVendorName.Focus();
                return;
            }
            // The bill date must not be later than today, as judged by
            // Helper.ValidateDateByCurrentDate.
            if (!Helper.ValidateDateByCurrentDate(txtBillDate.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Bill Date should not be greater than today date !");
                txtBillPeriodTo.Focus();
                return;
            }
            // An upload is required here, so the HasFile test further down is always true once
            // this point is passed.
            if (!fuBill.HasFile)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Upload Bill !");
                fuBill.Focus();
                return;
            }
            // The period start must come before the period end, as
            // Helper.ValidateFromDateAndTodate decides.
            if (!Helper.ValidateFromDateAndTodate(txtBillPeriodFrom.Text, txtBillPeriodTo.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Bill Period From Date should be less than to date !");
                txtBillPeriodFrom.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtBillAmount.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Bill Amount !");
                txtBillPeriodTo.Focus();
                return;
            }
            // The new key is created here, before the file is saved, because it is also built into
            // the image file name. That ties each saved image to its row.
            DataRow saveRow = TransactionManager.CreateDataRow("FMS_BillEntry");
            saveRow["BillEntryID"] = Guid.NewGuid();
            saveRow["OfficeID"] = officeID;
            saveRow["BillTypeID"] = billtypeID;
            saveRow["VendorID"] = vendorID;
            saveRow["BillNo"] = this.txtBillNo.Text.ToUpper();
            saveRow["BillDate"] = GenericConversion.ConvertToDateTime(txtBillDate.Text);
            saveRow["BillPeriodFrom"] = GenericConversion.ConvertToDateTime(txtBillPeriodFrom.Text);
            saveRow["BillPeriodTo"] = GenericConversion.ConvertToDateTime(txtBillPeriodTo.Text);
            saveRow["BillDueDate"] = GenericConversion.ConvertToDateTime(txtBillDueDate.Text);
            // The amount goes into the row as the text the user typed, not as a number.
            saveRow["BillAmount"] = this.txtBillAmount.Text;

            #region Add Bill 
            if (fuBill.HasFile)
            {
                // The extension is lower-cased before comparing, so a file named scan.JPG is
                // accepted.
                if (System.IO.Path.GetExtension(this.fuBill.FileName.ToString()).ToLower() == ".jpeg" || System.IO.Path.GetExtension(this.fuBill.FileName.ToString()).ToLower() == ".jpg" || System.IO.Path.GetExtension(this.fuBill.FileName.ToString()).ToLower() == ".png")
                {
                    // The configuration key is checked before anything touches the disk, so a
                    // missing setting writes no file.
                    if (System.Configuration.ConfigurationManager.AppSettings["BillPath"] == null)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Bill Path missing in configuration !");
                        txtBillNo.Focus();
                        return;
                    }
                    string imageName = System.IO.Path.GetFileName(fuBill.PostedFile.FileName);
                    string pathToCreateDir = System.Configuration.ConfigurationManager.AppSettings["BillPath"].ToString();

                    // The physical folder is the configured name placed under the application
                    // root, and it is created if it does not exist.
                    string pathToSaveFrom = Server.MapPath(@"~") + @"\" + pathToCreateDir;

                    if (!Directory.Exists(pathToSaveFrom))
                    {
                        Directory.CreateDirectory(pathToSaveFrom);
                    }
                    // Characters that are not allowed in file names are replaced with '_' so the
                    // bill number can be used as a file-name prefix, followed by the row's key. For
                    // example, bill "A/7" with upload "x.png" is saved as "A_7_<BillEntryID>_x.png".
                    string safeBillNo = txtBillNo.Text.Trim();
                    foreach (char invalidChar in Path.GetInvalidFileNameChars())
                    {
                        safeBillNo = safeBillNo.Replace(invalidChar, '_');
                    }
                    string newName = safeBillNo + "_" + saveRow["BillEntryID"] + "_" + imageName;

                    string pathToSaveBillPath = @pathToSaveFrom + @"\" + newName;

                    // The image is written before TransactionManager.Save runs, so a failure
                    // during the save leaves the file on disk with no row pointing to it.
                    this.fuBill.SaveAs(pathToSaveBillPath);
                    // The stored path is a virtual path starting with ~/, and lbtnBillPath_Click
                    // later removes that first character.
                    string billPath = "~/" + pathToCreateDir + "/" + newName;

                    saveRow["BillPath"] = billPath;
                }
                else
                {
                    MessageBox.Show(Message.MessageType.Error, "Ony JPG/JPEG/PNG allowed !");
                    return;
                }

            }
            #endregion
            saveRow["Remarks"] = this.txtRemarks.Text;
            TransactionManager.Save(saveRow, "FMS_BillEntry");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            // After a successful save, the form is cleared and the list is reloaded from the
            // database. The input panel stays open for the next entry.
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
        }
        catch (Exception ex)
        {
            // The reload is attempted again on error, and any failure in it is ignored so the
            // original error message is the one shown.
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
    /// Returns to the list with an empty form and turns the bill type field back on.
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
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtBillType.Focus();
        }
    }
    /// <summary>
    /// Only switches panels. The fields keep whatever they held the last time they were filled or
    /// cleared.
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
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// The link's CommandArgument holds the BillEntryID. With the save area hidden, the form shows
    /// the chosen record and offers no way to save it from here.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton editlink = sender as LinkButton;
            vsMasterID = GenericConversion.ConvertToGUID(editlink.CommandArgument);
            ViewRecord();
            htmlSave.Visible = false;
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = true;
            cardList.Visible = false;
            txtBillType.Focus();
        }
        catch (Exception ex)
        {
            // Unlike the other handlers, this one shows the full exception text, not just the
            // message.
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    #endregion

    #region Event Page 

    /// <summary>
    /// FillGridView applies the current search text again, so page changes stay within the filtered
    /// rows.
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
            txtBillType.Focus();
        }
    }
    /// <summary>
    /// Hiding the cell as each row is created means the third column stays hidden for the header
    /// and data rows on every bind.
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
            txtBillType.Focus();
        }
    }   
    #endregion

    #region Method 
    /// <summary>
    /// Finds the record by vsMasterID in the cached DataSet and fills the form from its display
    /// columns, which have different names than the columns used when saving. If no row matches,
    /// the fields are left as they were. A null cache throws, and the calling handler catches that.
    /// </summary>
    private void ViewRecord()
    {
        DataRow[] seldr = vsMasterDataSet.Tables[0].Select(@"[BillEntryID]= '" + vsMasterID + @"'");

        if (seldr != null && seldr.Length > 0)
        {
            txtBranchName.Text = seldr[0]["Branch Name"].ToString();
            txtBillType.Text = seldr[0]["Bill Type"].ToString();
            txtVendorName.Text = seldr[0]["Vendor Name"].ToString();
            txtBillNo.Text = seldr[0]["Bill No"].ToString();
            txtBillDate.Text = seldr[0]["Bill Date"].ToString();
            txtBillPeriodFrom.Text = seldr[0]["Period From"].ToString();
            txtBillPeriodTo.Text = seldr[0]["Period To"].ToString();
            txtBillDueDate.Text = seldr[0]["Due Date"].ToString();
            txtBillAmount.Text = seldr[0]["Bill Amount"].ToString();
            txtRemarks.Text = seldr[0]["Remarks"].ToString();
            txtBillType.Focus();
            SetCtrlFocus();
        }
    }
    /// <summary>
    /// Only the bill type field is toggled, and every caller on this page passes true.
    /// </summary>
    private void DisableEnable(Boolean flag)
    {
        txtBillType.Enabled = flag;
    }    
    #endregion

    #region Export, Search, Page Event 
    /// <summary>
    /// Cloning gives an empty table with the same columns. If the search matches nothing, the
    /// export therefore has headers and no rows.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                DataTable dt = vsMasterDataSet.Tables[0].Clone();
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] dRow = vsMasterDataSet.Tables[0].Select(@"[Bill Type] like '" + txtSearch.Text.Replace("'", "''") + @"%'");
                    if (dRow != null && dRow.Length > 0)
                    {                     
                        dt = dRow.CopyToDataTable(); ;
                    }
                }
                else
                {
                    dt = vsMasterDataSet.Tables[0].Copy();
                }
                // A serial column is put first and numbered from 1; for example, three exported
                // rows get the numbers 1, 2 and 3.
                dt.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["SL#"] = i + 1;
                }
                ExportToExcel.ConvertDtToExcel(dt, "FMS_BillEntry", "");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Searching filters the cached DataSet again and does not reload from the database.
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

    /// <summary>
    /// The link's CommandArgument holds the stored BillPath. The browser is redirected to that file
    /// using the http scheme and the host of the current request.
    /// </summary>
    protected void lbtnBillPath_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton editlink = sender as LinkButton;

            string billpath = editlink.CommandArgument.ToString();

            string authority = HttpContext.Current.Request.Url.Authority;
            // The stored path begins with "~", as written by btnSave_Click; dropping that first
            // character leaves a site-relative path such as "/Bills/INV_1_<BillEntryID>_a.jpg",
            // which is then joined to the current host.
            string pathToCreateDir = billpath.Remove(0, 1);
            string showReceiptPath = "http://" + authority + pathToCreateDir;

            if (!string.IsNullOrEmpty(showReceiptPath))
            {
                Response.Redirect(showReceiptPath);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    #endregion
}
