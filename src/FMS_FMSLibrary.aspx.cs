/*
 * Runs a page for a document library: a form adds or edits an entry with an uploaded text, audio
 * or video file, and a grid lists the entries with search, paging and Excel export. On the first
 * request Page_Load calls GetData to load all entries into ViewState, then FillGridView binds
 * them. Later postbacks use that ViewState copy for search, paging, record viewing and export.
 * GetData runs again only after a successful save or update. The id of the record being edited is
 * also kept in ViewState: lnkUpdate_Click sets it, btnUpdate_Click needs it, and ClearControl
 * resets it to Guid.Empty.
 */
using CeaseFireLibrary;
using System;
using System.Data;
using System.IO;
using System.Text;

public partial class FMS_FMSLibrary : System.Web.UI.Page
{
    #region Private Variable
    /// <summary>
    /// ViewState keys, so the loaded entries and the selected record id survive postbacks without a
    /// new database call.
    /// </summary>
    private const string kMasterDataSet = "vsMasterDataSet";
    private const string kMasterID = "vsMasterID";
    #endregion       
    #region Private Property

    /// <summary>
    /// Id of the record being edited. It returns Guid.Empty when nothing is stored, and
    /// btnUpdate_Click treats that value as no selection. The stored value is parsed back from its
    /// string form.
    /// </summary>
    private Guid vsMasterID
    {
        set { ViewState[kMasterID] = value; }
        get
        {
            if (ViewState[kMasterID] != null)
                return new Guid(ViewState[kMasterID].ToString());

            return Guid.Empty;
        }
    }

    /// <summary>
    /// The listing data kept across postbacks. The `as` cast gives null if the stored value is not
    /// a DataSet, so every caller checks for null before using it.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (ViewState[kMasterDataSet] != null)
                return (ViewState[kMasterDataSet] as DataSet);
            else return null;
        }
        set { ViewState[kMasterDataSet] = value; }
    }

    #endregion

    #region Private Method

    /// <summary>
    /// Runs on every request. Work that must happen on every postback comes before the IsPostBack
    /// test, and first-load setup comes inside it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // With no company name in the session, the user is sent to the login page before any
            // data is loaded.
            if (String.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            SetCtrlFocus();
            // The message box is hidden at the start of each request, so a message shown on an
            // earlier postback does not carry over.
            MessageBox.Visible = false;
            // Only the first request builds the form, loads the data and sets today's date.
            // Postbacks keep control values and the ViewState data.
            if (!this.Page.IsPostBack)
            {
                string menuName = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(menuName))
                {
                    lblheader.Text = menuName;
                }
                cardInput.Visible = true;
                cardList.Visible = false;
                GetData();
                FillGridView();
                htmlSave.Visible = true;
                htmlUpdate.Visible = false;
                txtDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
                ddlDocumentType.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            ddlDocumentType.Focus();
        }

    }
    /// <summary>
    /// Replaces the ViewState data set with a fresh load of all entries. It is called on first load
    /// and after each save or update, so the grid shows the change.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetFMSLibrary();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Makes user text safe inside a quoted DataTable.Select LIKE pattern. Each of * % [ ] is
    /// wrapped in brackets so it matches literally, and a single quote is doubled. For example,
    /// A*B's becomes A[*]B''s.
    /// </summary>
    private static string EscapeLikeValue(string value)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char c in value)
        {
            if (c == '*' || c == '%' || c == '[' || c == ']')
                sb.Append('[').Append(c).Append(']');
            else if (c == '\'')
                sb.Append("''");
            else
                sb.Append(c);
        }
        return sb.ToString();
    }
    /// <summary>
    /// Binds the grid from the ViewState data, filtered by the search box when it has text. It
    /// hides the export link whenever nothing is shown.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            // True only when the data set exists, has a first table, and that table has at least
            // one row.
            bool isEmptyDataSet = ((vsMasterDataSet != null) && (vsMasterDataSet.Tables.Count > 0) && (vsMasterDataSet.Tables[0].Rows.Count > 0));
            if (isEmptyDataSet)
            {
                if (!String.IsNullOrEmpty(txtSearch.Text))
                {
                    // Prefix match on the display column "Document Name". Searching "REP" gives
                    // [Document Name] like 'REP%', which matches REPORT and REPAIR.
                    // CopyToDataTable builds a new table, so the stored data is not changed.
                    DataRow[] rows = vsMasterDataSet.Tables[0].Select("[Document Name] like '" + EscapeLikeValue(txtSearch.Text) + "%'");
                    if (rows != null && rows.Length > 0)
                    {
                        grdMasterView.DataSource = rows.CopyToDataTable();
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
                    // A DataSet given as the grid source binds its first table when no DataMember
                    // is set.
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
    /// Sets the Enter key to move focus from document type to name to details, and then to the
    /// visible save or update button. Enter in the search box triggers search. This runs again
    /// after the save and update buttons are swapped, so Enter goes to the button that is currently
    /// shown.
    /// </summary>
    private void SetCtrlFocus()
    {
        EnterKeyHelper.AddAttributesddlistToTxtBox(ddlDocumentType, txtDocumentName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtDocumentName, txtDocumentDetails);
        // Reads the current visibility of the save button. Callers that swap the buttons must call
        // this afterwards.
        if (htmlSave.Visible)
        {
            EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtDocumentDetails, htmlSave);
        }
        else
        {
            EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtDocumentDetails, htmlUpdate);
        }
        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }

    /// <summary>
    /// Resets the form to add mode.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        htmlSave.Visible = true;
        // Clearing the id means a later Update click is rejected until a record is selected again.
        vsMasterID = Guid.Empty;
        txtDocumentDetails.Text = string.Empty;
        txtDocumentName.Text = string.Empty;
        ddlDocumentType.SelectedIndex = 0;
        txtDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
        // The search box is emptied as well, so the next FillGridView shows all rows.
        txtSearch.Text = string.Empty;
        ddlDocumentType.Focus();
    }
    #endregion

    #region Control Event Method

    #region Save Control Event Method

    /// <summary>
    /// Adds a new entry. Inputs are checked in the order type, name, details, file size and file,
    /// and each failing check shows a message, focuses the field and returns before anything is
    /// written.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            //Validation Check----------------------------------------
            if (ddlDocumentType.SelectedIndex == 0)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Select Document Type !");
                ddlDocumentType.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtDocumentName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Document Name !");
                txtDocumentName.Focus();
                return;
            }

            // Name is limited to 200 characters and details to 500. The lengths are measured
            // before trimming.
            if (txtDocumentName.Text.Length > 200)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 200 character allowed !");
                txtDocumentName.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtDocumentDetails.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Document Details !");
                txtDocumentDetails.Focus();
                return;
            }

            if (txtDocumentDetails.Text.Length > 500)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 500 character allowed !");
                txtDocumentDetails.Focus();
                return;
            }
            // Upload date comes from the date text box, which first load and ClearControl fill as
            // dd/MM/yyyy.
            string docType = ddlDocumentType.SelectedValue.ToString();
            DateTime spdate = GenericConversion.ConvertToDateTime(txtDate.Text);

            // A new row for the FMS_Library table gets a new Guid key. That same key prefixes the
            // stored file name, so file and record stay paired. Name and details are trimmed and
            // upper-cased.
            DataRow row = TransactionManager.CreateDataRow("FMS_Library");
            row["FMSLibraryID"] = Guid.NewGuid();
            row["UploadDate"] = spdate;
            row["DocumentName"] = txtDocumentName.Text.Trim().ToUpper();
            row["DocumentType"] = docType;
            row["DocumentDetails"] = txtDocumentDetails.Text.Trim().ToUpper();
            #region FileCheck

            // The limit is 1024 × 1024 × 30 = 31,457,280 bytes. A file of exactly that size
            // passes, and one byte more is rejected. The size is checked before HasFile.
            int fileSize = imgUpload.FileBytes.Length;
            int mxFileSize = (int)1024 * 1024 * 30; //30mb

            if (fileSize > mxFileSize)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select less than 30 mb file !");
                txtDocumentName.Focus();

                return;
            }
            // A file is required when adding. Without one the method returns before Save.
            if (imgUpload.HasFile)
            {
                if (System.Configuration.ConfigurationManager.AppSettings["FMSLibrary"] == null)
                {
                    MessageBox.Show(Message.MessageType.Error, "Image Path missing in configuration !");
                    txtDocumentName.Focus();
                    return;
                }
                // The extension is lower-cased, so REPORT.PDF is checked as .pdf. Document types
                // other than TEXT, AUDIO and VIDEO skip the extension check.
                string fileExtension = System.IO.Path.GetExtension(imgUpload.FileName.ToString()).ToLower();

                if (docType == "TEXT")
                {
                    if (!fileExtension.Equals(".txt")
                        && !fileExtension.Equals(".doc")
                        && !fileExtension.Equals(".docx")
                        && !fileExtension.Equals(".odt")
                        && !fileExtension.Equals(".pdf")
                        && !fileExtension.Equals(".rtf")
                        && !fileExtension.Equals(".tex")
                        && !fileExtension.Equals(".wks")
                        && !fileExtension.Equals(".wps")
                        && !fileExtension.Equals(".wpd"))
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please select only txt/doc/docx/odt/pdf/rtf/tex/wks/wps/wpd file !");
                        ddlDocumentType.Focus();
                        return;
                    }
                }
                else if (docType == "AUDIO")
                {
                    if (!fileExtension.Equals(".wav")
                       && !fileExtension.Equals(".mp3")
                       && !fileExtension.Equals(".wma")
                       && !fileExtension.Equals(".ogg"))
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please select only wav/mp3/wma/ogg file !");
                        ddlDocumentType.Focus();
                        return;
                    }
                }
                else if (docType == "VIDEO")
                {
                    if (!fileExtension.Equals(".avi")
                      && !fileExtension.Equals(".mp4")
                      && !fileExtension.Equals(".mov")
                      && !fileExtension.Equals(".mkv")
                      && !fileExtension.Equals(".flv")
                      && !fileExtension.Equals(".swf")
                      && !fileExtension.Equals(".avchd"))
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please select only avi/mp4/mov/mkv/flv/swf/avchd file !");
                        ddlDocumentType.Focus();
                        return;
                    }
                }

                // Path.GetFileName keeps only the name part of the posted file name. Adding the
                // record key in front keeps names unique, for example {id}_report.pdf.
                string saveName = row["FMSLibraryID"] + "_" + System.IO.Path.GetFileName(imgUpload.PostedFile.FileName);
                string configPath = System.Configuration.ConfigurationManager.AppSettings["FMSLibrary"].ToString();

                // Determine whether the directory exists.
                string directoryPath = Server.MapPath("~") + @"\" + configPath;
                // The target folder is the setting's value under the site root, and it is created
                // on first use.
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                string savePath = directoryPath + @"\" + saveName;

                imgUpload.SaveAs(savePath);
                // The row stores an app-relative path, "~/" + setting + "/" + saved name, not the
                // physical path used for SaveAs.
                string name = "~/" + configPath + "/" + saveName;

                row["FilePath"] = name;
            }
            else
            {
                MessageBox.Show(Message.MessageType.Error, "Please upload file !");
                imgUpload.Focus();
                return;
            }
            #endregion
            // The row is saved only after the file has been written and FilePath set.
            TransactionManager.Save(row, "FMS_Library");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            ClearControl();
            SetCtrlFocus();
            // The data is reloaded and the grid rebound so the new entry shows. The input panel
            // stays open for another entry.
            GetData();
            FillGridView();
            txtDocumentName.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtDocumentName.Focus();
        }
    }
    #endregion

    #region Update Control Event Method

    /// <summary>
    /// Updates the record chosen through lnkUpdate_Click. The checks match btnSave_Click, with an
    /// extra check first that a record is selected.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtDocumentName.Focus();
                return;
            }
            if (ddlDocumentType.SelectedIndex == 0)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Select Document Type !");
                ddlDocumentType.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtDocumentName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Document Name !");
                txtDocumentName.Focus();
                return;
            }
            if (txtDocumentName.Text.Length > 200)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 200 character allowed !");
                txtDocumentName.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtDocumentDetails.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Document Details !");
                txtDocumentDetails.Focus();
                return;
            }
            if (txtDocumentDetails.Text.Length > 500)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 500 character allowed !");
                txtDocumentDetails.Focus();
                return;
            }

            DateTime uploadDate = GenericConversion.ConvertToDateTime(txtDate.Text);
            string docType = ddlDocumentType.SelectedValue.ToString();
            // The stored row is fetched by its key, so FMSLibraryID is kept. A new upload is saved
            // under the same key prefix.
            DataRow row = InformationManager.GetDataRow("FMS_Library", "FMSLibraryID", vsMasterID.ToString());
            row["UploadDate"] = uploadDate;
            row["DocumentName"] = txtDocumentName.Text.Trim().ToUpper();
            row["DocumentType"] = docType;
            row["DocumentDetails"] = txtDocumentDetails.Text.Trim().ToUpper();
            #region FileCheck

            // A new file replaces FilePath. With no upload, the existing FilePath is kept, and the
            // update is refused only when the row has no FilePath at all.
            if (imgUpload.HasFile)
            {
                if (System.Configuration.ConfigurationManager.AppSettings["FMSLibrary"] == null)
                {
                    MessageBox.Show(Message.MessageType.Error, "FMS Library Path missing in configuration !");
                    txtDocumentName.Focus();
                    return;
                }
                string fileExtension = System.IO.Path.GetExtension(imgUpload.FileName.ToString()).ToLower();
                if (docType == "TEXT")
                {
                    if (!fileExtension.Equals(".txt")
                        && !fileExtension.Equals(".doc")
                        && !fileExtension.Equals(".docx")
                        && !fileExtension.Equals(".odt")
                        && !fileExtension.Equals(".pdf")
                        && !fileExtension.Equals(".rtf")
                        && !fileExtension.Equals(".tex")
                        && !fileExtension.Equals(".wks")
                        && !fileExtension.Equals(".wps")
                        && !fileExtension.Equals(".wpd"))
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please select only txt/doc/docx/odt/pdf/rtf/tex/wks/wps/wpd file !");
                        ddlDocumentType.Focus();
                        return;
                    }
                }
                else if (docType == "AUDIO")
                {
                    if (!fileExtension.Equals(".wav")
                       && !fileExtension.Equals(".mp3")
                       && !fileExtension.Equals(".wma")
                       && !fileExtension.Equals(".ogg"))
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please select only wav/mp3/wma/ogg file !");
                        ddlDocumentType.Focus();
                        return;
                    }
                }
                else if (docType == "VIDEO")
                {
                    if (!fileExtension.Equals(".avi")
                      && !fileExtension.Equals(".mp4")
                      && !fileExtension.Equals(".mov")
                      && !fileExtension.Equals(".mkv")
                      && !fileExtension.Equals(".flv")
                      && !fileExtension.Equals(".swf")
                      && !fileExtension.Equals(".avchd"))
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please select only avi/mp4/mov/mkv/flv/swf/avchd file !");
                        ddlDocumentType.Focus();
                        return;
                    }
                }

                string saveName = row["FMSLibraryID"] + "_" + System.IO.Path.GetFileName(imgUpload.PostedFile.FileName);
                string configPath = System.Configuration.ConfigurationManager.AppSettings["FMSLibrary"].ToString();

                // Determine whether the directory exists.
                string directoryPath = Server.MapPath("~") + @"\" + configPath;
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                string savePath = directoryPath + @"\" + saveName;

                imgUpload.SaveAs(savePath);
                string name = "~/" + configPath + "/" + saveName;

                row["FilePath"] = name;
            }
            else if (row["FilePath"] == DBNull.Value)
            {
                MessageBox.Show(Message.MessageType.Error, "Please upload file !");
                txtDocumentName.Focus();
                return;
            }
            #endregion
            // After the update the form is reset and the data reloaded. Unlike save, the view
            // switches back to the list panel.
            TransactionManager.Update(row, "FMS_Library");
            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            cardInput.Visible = false;
            cardList.Visible = true;
            ddlDocumentType.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            ddlDocumentType.Focus();
        }
    }


    #endregion

    #region Cancel Control Event Method

    /// <summary>
    /// Drops any edit in progress. ClearControl empties the search box before FillGridView, so the
    /// full list shows. DisableEnable(true) makes sure the inputs are editable again.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            ClearControl();
            FillGridView();
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = false;
            cardList.Visible = true;
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            ddlDocumentType.Focus();
        }

    }
    #endregion

    #region Add Event Method

    /// <summary>
    /// Only switches to the input panel. Field values are not cleared here.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            ddlDocumentType.Focus();
            cardInput.Visible = true;
            cardList.Visible = false;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    #endregion
     
    #region LinkUpdate Control Event Method

    /// <summary>
    /// Opens the record whose key is carried in the clicked link's CommandArgument, in edit mode.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            System.Web.UI.WebControls.LinkButton img = sender as System.Web.UI.WebControls.LinkButton;
            // The key is stored in ViewState so the later Update postback knows which record to
            // change. ViewRecord reads it straight away.
            vsMasterID = GenericConversion.ConvertToGUID(img.CommandArgument);
            ViewRecord();

            // Showing the update button before calling SetCtrlFocus makes Enter in the details box
            // go to update.
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = true;
            cardList.Visible = false;
            ddlDocumentType.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    #endregion
    #region Gridview Control Event

    protected void grdMasterView_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
    {
    }
    protected void grdMasterView_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
    {
    }
    /// <summary>
    /// Rebinds from the ViewState data with the new page index. FillGridView reads the search box,
    /// so any filter still applies on the new page.
    /// </summary>
    protected void grdMasterView_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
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
            ddlDocumentType.Focus();
        }
    }
    /// <summary>
    /// Hides the third cell (index 2) in both header and data rows, so column headings stay aligned
    /// with their cells.
    /// </summary>
    protected void grdMasterView_RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Cells[2].Visible = false;
            }
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.Header)
            {
                e.Row.Cells[2].Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            ddlDocumentType.Focus();
        }
    }
    #endregion

    /// <summary>
    /// Fills the form from the ViewState copy, not the database, using its display column names. If
    /// no row matches the selected key, the form is left as it was.
    /// </summary>
    private void ViewRecord()
    {
        try
        {
            // The Guid is written into the filter as a quoted string to compare against the
            // FMSLibraryID column.
            DataRow[] rows = vsMasterDataSet.Tables[0].Select("[FMSLibraryID]= '" + this.vsMasterID + "'");
            if (rows != null && rows.Length > 0)
            {
                txtDocumentName.Text = rows[0]["Document Name"].ToString();
                ddlDocumentType.SelectedValue = rows[0]["Document Type"].ToString();
                txtDocumentDetails.Text = rows[0]["Document Details"].ToString();
                txtDate.Text = rows[0]["Date"].ToString();

                ddlDocumentType.Focus();
                SetCtrlFocus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// Turns the editable inputs and the file picker on or off together. The date box is left
    /// alone.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        txtDocumentDetails.Enabled = flag;
        txtDocumentName.Enabled = flag;
        ddlDocumentType.Enabled = flag;
        imgUpload.Enabled = flag;
    }
    /// <summary>
    /// Exports the listed entries, filtered by the search box the same way as the grid, to Excel.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                // Starts from an empty table with the same columns. If the search matches nothing,
                // the export has headers but no rows.
                DataTable dt = vsMasterDataSet.Tables[0].Clone();

                if (!String.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] rows = vsMasterDataSet.Tables[0].Select("[Document Name] like '" + EscapeLikeValue(txtSearch.Text) + "%'");
                    if (rows != null && rows.Length > 0)
                    {
                        // The export works on a new table, from CopyToDataTable or Copy, so the
                        // added column does not change the ViewState data.
                        dt = rows.CopyToDataTable();
                    }
                }
                else
                    dt = vsMasterDataSet.Tables[0].Copy();

                // A serial-number column is inserted first and numbered 1 to n in row order. Three
                // rows get 1, 2, 3.
                dt.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["SL#"] = i + 1;
                }
                // FilePath is passed to Helper.DeleteColumn before the table goes to the exporter.
                Helper.DeleteColumn(dt, "FilePath");
                ExportToExcel.ConvertDtToExcel(dt, "FMSLibrary", "");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Filters from the ViewState data only. No database call is made.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            this.FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    #endregion
}
