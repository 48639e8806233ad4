/*
 * Lets the session's employee answer virtual audit requests, loaded for that employee ID and
 * cached in ViewState along with the selected request's GUID. Opening a request through the edit
 * link copies its details from the cached dataset into labels and marks which uploads it needs.
 * Update then checks those needs, saves any image or video under folders named in the application
 * settings, and writes their app-relative paths and the remarks to the FMS_VirtualAuditRequest
 * row. btnUpdate reads the requirement back from those labels, so ViewRecord has to run first.
 * Search and export share an Area Name or Office Name prefix filter.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

public partial class FMS_VirtualAudit : System.Web.UI.Page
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
        // Guid.Empty stands for no request opened; btnUpdate stops on it and ClearControl restores
        // it.
        get
        {
            if (this.ViewState[FMS_VirtualAudit.kMasterID] != null)
            {
                // The GUID is rebuilt from the stored value's string form.
                return new Guid((this.ViewState[FMS_VirtualAudit.kMasterID]).ToString());
            }
            return Guid.Empty;
        }

        set
        {
            this.ViewState[FMS_VirtualAudit.kMasterID] = value;
        }
    }

    //**MasterDataSet Cte Property
    private DataSet vsMasterDataSet
    {
        // Null until GetData has stored a result; FillGridView, paging and export check for null
        // first.
        get
        {
            if (this.ViewState[FMS_VirtualAudit.kMasterDataSet] != null)
            {
                return this.ViewState[FMS_VirtualAudit.kMasterDataSet] as DataSet;
            }
            return null;
        }
        set
        {
            this.ViewState[FMS_VirtualAudit.kMasterDataSet] = value;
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
            // The EnterKeyHelper links are set on every request, before the first-load setup
            // below.
            SetCtrlFocus();
            // Hidden at the start of each request, so a message shows only for the request that
            // calls MessageBox.Show.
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
                cardInput.Visible = false;
                // The first load shows only the list card, with both upload-required markers
                // hidden until a request that needs them is opened.
                cardList.Visible = true;
                spanImage.Visible = false;
                spanVideo.Visible = false;
                // GetData must run before FillGridView, which binds the ViewState dataset that
                // GetData fills.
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

    //**Fillups & Get Data
    private void GetData()
    {
        try
        {
            // Only requests for the session's EmployeeID are loaded; the result replaces the
            // cached dataset unless the call throws.
            vsMasterDataSet = CeaseFireLibrary.InformationManager.GetVirtualAudit(CeaseFireLibrary.SessionManager.EmployeeID);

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
                // A row matches when either Area Name or Office Name starts with the search text,
                // e.g. EA keeps a row whose Office Name is EAST DEPOT even if its Area Name starts
                // otherwise; both conditions use the same escaped text.
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    string searchText = CeaseFireLibrary.Helper.EscapeLikeValue(txtSearch.Text);
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Area Name] like '" + searchText + "%' or [Office Name] like '" + searchText + "%'");
                    // CopyToDataTable needs at least one row, so no match binds null and hides
                    // export.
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
                    // A DataSet source binds its first table, the one the search filters.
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
        // Links the remarks box to Update and the search box to the search button.
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtRemarks, htmlUpdate);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }
    //**Clear Control Method
    private void ClearControl()
    {
        // Clears every label ViewRecord fills; after this neither requirement label reads YES,
        // which btnUpdate relies on. The markers are hidden and the selected ID goes back to
        // Guid.Empty.
        htmlUpdate.Visible = false;
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;
        lblBranchName.Text = string.Empty;
        lblAreaName.Text = string.Empty;
        lblAuditCompletionDateTime.Text = string.Empty;
        lblImageRequired.Text = string.Empty;
        lblVideoRequired.Text = string.Empty;
        lblRemarks.Text = string.Empty;
        lblRequestedDateTime.Text = string.Empty;
        spanImage.Visible = false;
        spanVideo.Visible = false;
        fuImage.Focus();
    }
    #endregion

    #region Button Event
    //***Save button Event
    protected void btnSave_Click(object sender, EventArgs e)
    {
    }

    //***Update button Event
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            bool isImageRequired = false;
            bool isVideoRequired = false;

            // Guid.Empty means no request was opened through the edit link.
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                fuImage.Focus();
                return;
            }

            // The requirement flags are read back from the labels ViewRecord filled and compared
            // with YES in upper case; any other value makes that upload optional.
            if (lblImageRequired.Text.ToUpper()=="YES")
            {
                isImageRequired = true;
            }
            if (lblVideoRequired.Text.ToUpper() == "YES")
            {
                isVideoRequired = true;
            }

            // Both required-file checks run before any file is written, so a missing required file
            // ends the update with nothing saved.
            if (isImageRequired && !fuImage.HasFile)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Upload Image !");
                fuImage.Focus();
                return;
            }
            if (isVideoRequired && !fuVideo.HasFile)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Upload Video !");
                fuVideo.Focus();
                return;
            }

            //**Set image
            DataRow drEmployee = CeaseFireLibrary.InformationManager.GetDataRow("FMS_VirtualAuditRequest", "VirtualAuditRequestID", vsMasterID.ToString());

            // The row was loaded from FMS_VirtualAuditRequest by the request key; ImagePath and
            // VideoPath change only when the matching file is uploaded, so a reply without files
            // keeps the stored paths.
            if (fuImage.HasFile)
            {
                // The extension is lower-cased before comparing, so photo.JPG passes; only .jpeg,
                // .jpg and .png are accepted, and any other type ends the update before the file
                // is saved.
                if ((Path.GetExtension(fuImage.FileName.ToString()).ToLower() == ".jpeg") || (Path.GetExtension(fuImage.FileName.ToString()).ToLower() == ".jpg") || (Path.GetExtension(fuImage.FileName.ToString()).ToLower() == ".png"))
                {
                    // Path.GetFileName keeps only the name part of what the browser sent.
                    string image_FilenameA = Path.GetFileName(fuImage.PostedFile.FileName);
                    //**Read Configration key where design image is saved
                    if (ConfigurationManager.AppSettings["AuditerImagePath"] == null)
                    {
                        // A missing AuditerImagePath setting ends the update before anything is
                        // saved.
                        MessageBox.Show(Message.MessageType.Error, "Image Path missing in configuration !");
                        lblBranchName.Focus();
                        return;
                    }
                    //**Read Configration key where asset image is saved
                    string AgreementFolder = ConfigurationManager.AppSettings["AuditerImagePath"].ToString();
                    //**Remove ~ Char from Folder path
                    string AgreementFolderA = Server.MapPath("~") + @"\" + AgreementFolder;
                    //**Check Folder created already or not
                    if (!Directory.Exists(AgreementFolderA))
                    {
                        //**Create Folder inside Path
                        Directory.CreateDirectory(AgreementFolderA);
                    }
                    // The stored name joins, with underscores, the helper's name built from the
                    // branch label, a GUID in N format (32 hex digits, no hyphens) and the
                    // uploaded name, so two uploads of site.jpg for the same branch get different
                    // names.
                    string imageName = CeaseFireLibrary.Helper.GetName(lblBranchName.Text).Trim() + "_" + Guid.NewGuid().ToString("N") + "_" + image_FilenameA;
                    string strMapPath = AgreementFolderA + @"\" + imageName;
                    // Saved in the physical folder made from the application root and the
                    // configured folder, which is created above if absent.
                    fuImage.SaveAs(strMapPath);
                    // The row gets an app-relative path with forward slashes, ~/ then the folder
                    // and name, which Server.MapPath turns back into a physical path when the
                    // video branch deletes the image.
                    string imagePath = @"~/" + AgreementFolder + @"/" + imageName;
                    drEmployee["ImagePath"] = imagePath;
                }
                else
                {
                    MessageBox.Show(Message.MessageType.Error, "Ony JPG/JPEG/PNG allowed !");
                    return;
                }
            }

                // The video is checked after the image, so a newly uploaded image may already be
                // on disk at this point.
                if (fuVideo.HasFile)
                {
                    // Accepted extensions, lower-cased before comparing: avi, flv, wmv, mov, mkv,
                    // swf, avchd and mp4.
                    if ((Path.GetExtension(fuVideo.FileName.ToString()).ToLower() == ".avi") || (Path.GetExtension(fuVideo.FileName.ToString()).ToLower() == ".flv") || (Path.GetExtension(fuVideo.FileName.ToString()).ToLower() == ".wmv") || (Path.GetExtension(fuVideo.FileName.ToString()).ToLower() == ".mov") || (Path.GetExtension(fuVideo.FileName.ToString()).ToLower() == ".mkv") || (Path.GetExtension(fuVideo.FileName.ToString()).ToLower() == ".swf") || (Path.GetExtension(fuVideo.FileName.ToString()).ToLower() == ".avchd") || (Path.GetExtension(fuVideo.FileName.ToString()).ToLower() == ".mp4"))
                    {
                        string Video_FilenameA = Path.GetFileName(fuVideo.PostedFile.FileName);
                        //**Read Configration key where video is saved
                        if (ConfigurationManager.AppSettings["AuditerVideoPath"] == null)
                        {
                            // A missing AuditerVideoPath setting ends the update without writing
                            // the row.
                            MessageBox.Show(Message.MessageType.Error, "Video Path missing in configuration !");
                            lblBranchName.Focus();
                            return;
                        }
                        //**Read Configration key where video is saved
                        string AgreementFolderZ = ConfigurationManager.AppSettings["AuditerVideoPath"].ToString();
                        //**Remove ~ Char from Folder path
                        string AgreementFolderA = Server.MapPath("~") + @"\" + AgreementFolderZ;
                        //**Check Folder created already or not
                        if (!Directory.Exists(AgreementFolderA))
                        {
                            //**Create Folder inside Path
                            Directory.CreateDirectory(AgreementFolderA);
                        }
                        // Named the same way as the image: branch-derived name, N-format GUID and
                        // uploaded file name.
                        string videoName = CeaseFireLibrary.Helper.GetName(lblBranchName.Text).Trim() + "_" + Guid.NewGuid().ToString("N") + "_" + Video_FilenameA;
                        string strMapPath = AgreementFolderA + @"\" + videoName;
                        fuVideo.SaveAs(strMapPath);
                        string videoPath = @"~/" + AgreementFolderZ + @"/" + videoName;
                        // Stored in the same ~/ app-relative form as the image path.
                        drEmployee["VideoPath"] = videoPath;
                    }
                    else
                    {
                        //**Remove the image saved above, as this answer is not stored
                        if (fuImage.HasFile) { File.Delete(Server.MapPath(drEmployee["ImagePath"].ToString())); }
                        // The update ends here without writing the row.
                        MessageBox.Show(Message.MessageType.Error, "Please select only avi/mp4/mov/mkv/flv/swf/avchd file !");
                        return;

                    }
                }

            // Remarks are stored trimmed and upper-cased, and are written even when empty.
            drEmployee["AuditorRemarks"] = txtRemarks.Text.Trim().ToUpper();
            //**Update value in DataBase
            CeaseFireLibrary.TransactionManager.Update(drEmployee, "FMS_VirtualAuditRequest");
           
            // After a successful update the form is cleared, the employee's list reloaded and the
            // list card shown again.
            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            cardInput.Visible = false;
            cardList.Visible = true;
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }


    //***Cancle button Event
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            // Cancel clears the opened request, returns to the list card and re-enables the
            // uploads and remarks box.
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
        }
    }

    //***Update link button Event
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lnkSender = sender as LinkButton;
            // CommandArgument carries the request GUID; it is stored before ViewRecord, which
            // looks the request up by it.
            vsMasterID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lnkSender.CommandArgument);
            ViewRecord();
            // Shows Update in place of Save and the input card in place of the list.
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = true;
            cardList.Visible = false;
            fuImage.Focus();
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
        try
        {
            // Command names are upper-cased before comparing, so View and VIEW both match.
            if (e.CommandName.ToUpper() == "VIEW" || e.CommandName.ToUpper() == "DELETE" || e.CommandName.ToUpper() == "EDIT" || e.CommandName.ToUpper() == "UPDATE")
            {
                LinkButton LB = (LinkButton)e.CommandSource;
                string UPDATEID = LB.Text;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    protected void grdMasterView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {

        try
        {
            if (vsMasterDataSet != null)
            {
                // Sets the new page, then rebinds with the current search filter applied.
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
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
            {
                // Column index 2 is hidden in header and data rows alike so headings stay over
                // their cells.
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
        try
        {
            // The request is read from the cached dataset by VirtualAuditRequestID; with no match
            // the labels keep what they held.
            DataRow[] drsMaster = vsMasterDataSet.Tables[0].Select("[VirtualAuditRequestID]= '" + vsMasterID + "'");
            if (drsMaster != null && drsMaster.Length > 0)
            {
                lblBranchName.Text = drsMaster[0]["Branch Name"].ToString();
                lblAreaName.Text = drsMaster[0]["Area Name"].ToString();
                // The completion date and time columns are joined with one space into one label.
                lblAuditCompletionDateTime.Text = drsMaster[0]["Audit Completion Date"].ToString()+" "+ drsMaster[0]["Audit Completion Time"].ToString();
                lblImageRequired.Text = drsMaster[0]["Image Required"].ToString();
                lblVideoRequired.Text = drsMaster[0]["Video Required"].ToString();
                lblRemarks.Text = drsMaster[0]["Remarks"].ToString();
                lblRequestedDateTime.Text = drsMaster[0]["Requested Date Time"].ToString();
                bool isImageRequired = false;
                bool isVideoRequired = false;
                if (lblImageRequired.Text.ToUpper() == "YES")
                {
                    isImageRequired = true;
                }
                if (lblVideoRequired.Text.ToUpper() == "YES")
                {
                    isVideoRequired = true;
                }
                // Markers are only switched on here; ClearControl and the first load are where
                // they are switched off.
                if (isImageRequired)
                {
                    spanImage.Visible = true;
                }
                if (isVideoRequired)
                {
                    spanVideo.Visible = true;
                }
                fuImage.Focus();
                SetCtrlFocus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    //**DisableEnable
    private void DisableEnable(bool flag)
    {
        // true enables both uploads and the remarks box; false disables all three.
        fuImage.Enabled = flag;
        fuVideo.Enabled = flag;
        txtRemarks.Enabled = flag;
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
                // DT starts as an empty copy of the columns, so a search with no match exports
                // headings only.
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    string searchText = CeaseFireLibrary.Helper.EscapeLikeValue(txtSearch.Text);
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Area Name] like '" + searchText + "%' or [Office Name] like '" + searchText + "%'");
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
                // SL# has just been inserted as the first column; rows are numbered from 1, e.g.
                // three rows get 1, 2 and 3.
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    DT.Rows[i]["SL#"] = i + 1;
                }
                // AssetsID and AssetsImagePath are dropped through the helper before the table is
                // exported.
                CeaseFireLibrary.Helper.DeleteColumn(DT, "AssetsID");
                CeaseFireLibrary.Helper.DeleteColumn(DT, "AssetsImagePath");
                // Exported under the name VirtualAudit.
                CeaseFireLibrary.ExportToExcel.ConvertDtToExcel(DT, "VirtualAudit", "");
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
            // Search rebinds from the cached dataset with the current text; no new query is made.
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtSearch.Focus();
        }
    }
}
