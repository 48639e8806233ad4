/*
 * Lists the supervisor audit requests for the logged-in employee, lets one be opened to fill in an
 * audit checklist, and saves the answers with optional uploaded images and videos. On the first
 * request, Page_Load calls GetData, which loads the requests, caches them in view state and binds
 * the list grid. lnkUpdate_Click stores the chosen request id in view state, ViewRecord fills the
 * header and binds the checklist, and Card switches to the input card. btnSave_Click validates the
 * header and every checklist row, writes any uploads to folders named in app settings, then saves
 * the summary row, the detail rows and the request update in one transaction before going back to
 * the list. The request id and the list data set live in ViewState, so they survive postbacks
 * between these steps.
 */
using System;
using System.Data;
using CeaseFireLibrary;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Web.UI.WebControls;


public partial class FMS_SupervisorAudit : System.Web.UI.Page
{
    #region Const
    /// <summary>
    /// View state key under which the request list data set is kept between postbacks.
    /// </summary>
    private const String kMasterDataSet = "vsMasterDataSet";
    /// <summary>
    /// View state key for the id of the request currently opened for auditing.
    /// </summary>
    private const String kMasterID = "vsMasterID";
    #endregion const

    #region Properties
    /// <summary>
    /// Reads back Guid.Empty when nothing is stored, and btnSave_Click treats that as no request
    /// chosen; set by lnkUpdate_Click and cleared after a successful save.
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            // The guid is rebuilt by parsing the string form of the stored value.
            if (ViewState[kMasterID] != null)         
                return new Guid(ViewState[kMasterID].ToString());
            return Guid.Empty;
        }
        set { ViewState[kMasterID] = value; }
    }

    /// <summary>
    /// Request list as last loaded by GetData, kept so paging and ViewRecord can reuse it without
    /// querying again; null until loaded, or when the stored value is not a DataSet, because of the
    /// "as" cast.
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
        set
        {
            ViewState[kMasterDataSet] = value;
        }
    }
    #endregion Properties

    #region Event Handlers
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A session with no company name is sent to the login page before anything else runs.
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // Hidden on every request so that a message only shows in the postback that raised it.
            MessageBox.Visible = false;
            // Setup runs only on the first request; on postbacks the grids and text boxes keep
            // their posted state.
            if (!Page.IsPostBack)
            {
                var _Header = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(_Header))
                {
                    lblheader.Text = _Header;
                }
                GetData();
                Card(true);
                
                divSave.Visible = false;
                // The audit date defaults to today; btnSave_Click rejects any date earlier than
                // today.
                txtDate.Text = DateTime.Now.ToString("dd/MM/yyy");
                
                // The employee is fixed to the logged-in user, and btnSave_Click looks up the
                // employee id from the code in this text.
                txtEmployeeName.Enabled = false;
                txtEmployeeName.Text = SessionManager.EmployeeCodeName;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Loads the requests for the session employee into vsMasterDataSet and binds grdMasterView;
    /// when there are no rows it binds null, so the grid drops any rows from an earlier binding.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetSupervisiorAuditRequest(SessionManager.EmployeeID);
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                grdMasterView.DataSource = vsMasterDataSet;
                grdMasterView.DataBind();
            }
            else
            {
                grdMasterView.DataSource = null;
                grdMasterView.DataBind();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Discards the checklist rows and returns to the list; vsMasterID is left as is, and the next
    /// lnkUpdate_Click replaces it.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            grdTransaction.DataSource = null;
            grdTransaction.DataBind();
            Card(true);           
            divSave.Visible = false;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// Checks in order the opened request, branch, employee, date and checklist rows; each failure
    /// shows a message and returns, and nothing reaches the database until every row has passed its
    /// checks.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Contact to Branch !");
                return;
            }
            // Office and employee ids are resolved from the code that Helper.GetCode takes from
            // the text boxes; Guid.Empty means no match was found.
            var _OfficeID = PKMaster.GetOfficeID(Helper.GetCode(txtBranchName.Text));
            if (_OfficeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please check Branch name !");
                return;
            }
            var _EmployeeID = PKMaster.GetEmployeeID(Helper.GetCode(txtEmployeeName.Text));
            if (_EmployeeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please check Employee name !");
                txtEmployeeName.Focus();
                return;
            }

            var _AuditDate = GenericConversion.ConvertToDateTime(txtDate.Text);
            // A minimum or maximum value is treated as an unusable date.
            if (_AuditDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Audit Date !");
                txtDate.Focus();
                return;
            }
            if (_AuditDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Audit Date !");
                txtDate.Focus();
                return;
            }
            // Only the date parts are compared, so today at any time passes and yesterday is
            // rejected.
            if (_AuditDate.Date < DateTime.Now.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Audit Date can not be less than current date !");
                txtDate.Focus();
                return;
            }

            // The grid has rows only after ViewRecord has bound the checklist.
            if (grdTransaction.Rows.Count <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "There is no record to rate !");
                return;
            }

            // New summary id, also written into every detail row to link the details to this
            // summary.
            var _Guid = Guid.NewGuid();
            var _DataRow = TransactionManager.CreateDataRow("FMS_SupervisorAuditSummary");
            _DataRow["FMSSupervisorAuditSummaryID"] = _Guid;
            _DataRow["OfficeID"] = _OfficeID;
            _DataRow["EmployeeID"] = _EmployeeID;
            _DataRow["AuditDate"] = _AuditDate;


            // The detail table is created empty, and one row is added for each checklist line.
            var _DataTable = TransactionManager.CreateDataTable("FMS_SupervisorAuditDetail");

            // In each grid row, hidden labels carry the checklist id and the required flags, and a
            // "*" in a flag label marks that input as required.
            for (int i = 0; i < grdTransaction.Rows.Count; i++)
            {
                DropDownList djyes = (DropDownList)grdTransaction.Rows[i].FindControl("ddlyes");
                FileUpload fuImage = (FileUpload)grdTransaction.Rows[i].FindControl("fuImage");
                FileUpload fuVideo = (FileUpload)grdTransaction.Rows[i].FindControl("fuVideo");
                TextBox txtRemarks = (TextBox)grdTransaction.Rows[i].FindControl("txtRemarks");

                var _ImagePath = string.Empty;
                var _VideoPath = string.Empty;
                Label lblAudit = (Label)grdTransaction.Rows[i].FindControl("lblAudit");
                Label lblAuditID = (Label)grdTransaction.Rows[i].FindControl("lblAuditID");
                Label IsRemarksRequired= (Label)grdTransaction.Rows[i].FindControl("IsRemarksRequired");
                Label IsImageRequired = (Label)grdTransaction.Rows[i].FindControl("IsImageRequired");
                Label IsVideoRequired = (Label)grdTransaction.Rows[i].FindControl("IsVideoRequired");

                var _AuditChecklistMasterID = GenericConversion.ConvertToGUID(lblAuditID.Text);
                
                if (_AuditChecklistMasterID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please check Audit Description: " + lblAudit.Text + " !");
                    return;
                }
                // A "NO" answer always needs remarks, even when the line's own remarks flag is not
                // set.
                if (djyes.SelectedValue == "NO" && string.IsNullOrEmpty(txtRemarks.Text))
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Enter Remarks !");
                    txtRemarks.Focus();
                    return;
                }
                if (IsRemarksRequired.Text == "*" && string.IsNullOrEmpty(txtRemarks.Text))
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Enter Remarks !");
                    txtRemarks.Focus();
                    return;
                }
                if (IsImageRequired.Text == "*" && !fuImage.HasFile)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Upload Image !");
                    fuImage.Focus();
                    return;
                }
                if (IsVideoRequired.Text == "*" && !fuVideo.HasFile)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Upload Video !");
                    fuVideo.Focus();
                    return;
                }

                // The detail row is built only after all checks for this line have passed.
                var _DataRow1 = _DataTable.NewRow();
                _DataRow1["FMSSupervisorAuditDetailID"] = Guid.NewGuid();
                _DataRow1["FMSSupervisorAuditSummaryID"] = _Guid;
                _DataRow1["AuditChecklistMasterID"] = _AuditChecklistMasterID;
                _DataRow1["Yes_No"] = djyes.SelectedValue;
                _DataRow1["Remarks"] = txtRemarks.Text;
                
                // The image goes into the folder from the SupervisorImage app setting under the
                // site root, which is created if absent. The file is renamed to a new guid in "N"
                // form plus the lowercased extension, so names do not collide. For example, a
                // setting of "Uploads/Img" and an upload "a.PNG" store "~/Uploads/Img/" followed
                // by 32 hex digits and ".png".
                if (fuImage.HasFile)
                {
                    if (System.Configuration.ConfigurationManager.AppSettings["SupervisorImage"] == null)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Image Path missing in configuration !");
                        fuImage.Focus();
                        return;
                    }
                    string _extension = System.IO.Path.GetExtension(fuImage.FileName.ToString());
                    // The extension is lowercased before comparing, so ".JPG" is accepted.
                    if (_extension.ToLower() != ".jpg" && _extension.ToLower() != ".jpeg" && _extension.ToLower() != ".jfif" && _extension.ToLower() != ".png" && _extension.ToLower() != ".exif" && _extension.ToLower() != ".tiff" && _extension.ToLower() != ".gif" && _extension.ToLower() != ".bmp")
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please select only jpg/jpeg/jfif/png/exif/tiff/gif/bmp file !");
                        fuImage.Focus();
                        return;
                    }
                    var _fileName = Guid.NewGuid().ToString("N") + _extension.ToLower();
                    var _Path = System.Configuration.ConfigurationManager.AppSettings["SupervisorImage"].ToString();
                    var _PhysicalPath = Server.MapPath("~") + "\\" + _Path;
                    if (!System.IO.Directory.Exists(_PhysicalPath))
                    {
                        System.IO.Directory.CreateDirectory(_PhysicalPath);
                    }
                    var _FileFullPath = _PhysicalPath + "\\" + _fileName;
                    fuImage.SaveAs(_FileFullPath);
                    _ImagePath = "~/" + _Path + "/" + _fileName;
                }

                // Video upload follows the same steps as the image, using the SupervisorVideo
                // setting and its own extension list.
                if (fuVideo.HasFile)
                {
                    if (System.Configuration.ConfigurationManager.AppSettings["SupervisorVideo"] == null)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Video Path missing in configuration !");
                        fuVideo.Focus();
                        return;
                    }
                    string _extension = System.IO.Path.GetExtension(fuVideo.FileName.ToString());
                    if (_extension.ToLower() != ".avi" && _extension.ToLower() != ".mp4" && _extension.ToLower() != ".mov" && _extension.ToLower() != ".mkv" && _extension.ToLower() != ".flv" && _extension.ToLower() != ".swf" && _extension.ToLower() != ".avchd")
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please select only avi/mp4/mov/mkv/flv/swf/avchd file !");
                        fuVideo.Focus();
                        return;
                    }
                    var _fileName = Guid.NewGuid().ToString("N") + _extension.ToLower();
                    var _Path = System.Configuration.ConfigurationManager.AppSettings["SupervisorVideo"].ToString();
                    var _PhysicalPath = Server.MapPath("~") + "\\" + _Path;
                    if (!System.IO.Directory.Exists(_PhysicalPath))
                    {
                        System.IO.Directory.CreateDirectory(_PhysicalPath);
                    }
                    var _FileFullPath = _PhysicalPath + "\\" + _fileName;
                    fuVideo.SaveAs(_FileFullPath);
                    _VideoPath = "~/" + _Path + "/" + _fileName;
                }

                // Both paths stay empty strings when no file was uploaded for the line.
                _DataRow1["ImagePath"] = _ImagePath;
                _DataRow1["VideoPath"] = _VideoPath;
                _DataRow1["CreatedBy"] = SessionManager.EmployeeID;
                _DataRow1["CreatedOn"] = DateTime.Now;
                _DataTable.Rows.Add(_DataRow1);
            }

            // The summary, the details and the request update share one transaction, so a failed
            // step rolls back the earlier ones.
            var _Transaction = TransactionManager.CreateTransaction();
            try
            {
                if (!TransactionManager.Save(_DataRow, "FMS_SupervisorAuditSummary", _Transaction))
                {
                    if (_Transaction != null && _Transaction.Connection != null)
                    {
                        _Transaction.Rollback();
                    }
                    MessageBox.Show(Message.MessageType.Error, "Error in saving record !");
                    return;
                }

                // The detail rows are bulk copied inside the same transaction, after the summary
                // row they refer to.
                if (!TransactionManager.SaveThroughSQLBulkCopy(_DataTable, "FMS_SupervisorAuditDetail", _Transaction))
                {
                    if (_Transaction != null && _Transaction.Connection != null)
                    {
                        _Transaction.Rollback();
                    }
                    MessageBox.Show(Message.MessageType.Error, "Error in saving record !");
                    return;
                }

                // Updates the opened request, identified by vsMasterID, with the employee id in
                // the same transaction.
                if (!TransactionManager.FMS_Update_SupervisorAuditRequest(vsMasterID, _EmployeeID, _Transaction))
                {
                    if (_Transaction != null && _Transaction.Connection != null)
                    {
                        _Transaction.Rollback();
                    }
                    MessageBox.Show(Message.MessageType.Error, "Error in saving record !");
                    return;
                }
                // After the commit the form is cleared, vsMasterID is reset and the list is
                // reloaded, so it shows the requests as they now stand.
                _Transaction.Commit();
                MessageBox.Show(Message.MessageType.Information, "Record updated successfully !");
                grdTransaction.DataSource = null;
                grdTransaction.DataBind();
                divSave.Visible = false;
                vsMasterID = Guid.Empty;
                GetData();
                Card(true);
            }
            catch (Exception ex)
            {
                // Exceptions raised during the database steps also roll back the transaction
                // before the message is shown.
                if (_Transaction != null && _Transaction.Connection != null)
                {
                    _Transaction.Rollback();
                }
                MessageBox.Show(Message.MessageType.Error, ex.Message);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// True shows the list and hides the input card, and false does the reverse, so exactly one of
    /// the two is visible.
    /// </summary>
    protected void Card(bool flag)
    {
        try
        {

            cardInput.Visible = !flag;
            cardList.Visible = flag;

        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    #endregion Event Handlers

    /// <summary>
    /// Paging rebinds from the cached data set instead of querying again; nothing happens if no
    /// list was loaded.
    /// </summary>
    protected void grdMasterView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                grdMasterView.PageIndex = e.NewPageIndex;
                grdMasterView.DataSource = vsMasterDataSet;
                grdMasterView.DataBind();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            switch (e.Row.RowType)
            {
                case DataControlRowType.DataRow: break;
                default: break;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Finds the cached list row whose SupervisorAuditRequestID equals vsMasterID. If one is found,
    /// it fills the branch, employee and today's date, then binds the checklist. The Save panel is
    /// shown only when the checklist has rows. If no row matches, the form is left unchanged.
    /// </summary>
    private void ViewRecord()
    {
        try
        {
            DataRow[] dRow = vsMasterDataSet.Tables[0].Select("[SupervisorAuditRequestID]= '" + vsMasterID + "'");
            if (dRow != null && dRow.Length > 0)
            {
                txtBranchName.Text = dRow[0]["Branch Name"].ToString();
                txtEmployeeName.Text = SessionManager.EmployeeCodeName.ToString();
                txtDate.Text = DateTime.Now.ToString("dd/MM/yyyy");

                var dataSet = InformationManager.GetSupervisorAuditChecklist();
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    grdTransaction.DataSource = dataSet;
                    grdTransaction.DataBind();
                    divSave.Visible = true;
                }
                else
                {
                    grdTransaction.DataSource = null;
                    grdTransaction.DataBind();
                    divSave.Visible = false;
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// The link's CommandArgument holds the request id, and it is stored before ViewRecord runs
    /// because ViewRecord filters the list on it; the input card is shown afterwards.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lnkUpdate = sender as LinkButton;
            vsMasterID = GenericConversion.ConvertToGUID(lnkUpdate.CommandArgument);
            ViewRecord();
            Card(false);
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
}
