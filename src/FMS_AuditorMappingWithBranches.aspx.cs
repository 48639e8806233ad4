/*
 * Lists auditor-to-office mappings in a searchable, pageable grid and lets users add a mapping,
 * edit one, or export the current list to Excel. GetData loads the mappings into a DataSet kept in
 * view state, and FillGridView, the pager and the export all read that cached copy. GetData runs
 * again only after a save, or when a save fails. Saving and updating both turn the office and
 * employee text into IDs through Helper.GetCode and the PKMaster lookups. vsMasterID carries the
 * selected MappingID from lnkUpdate_Click to btnUpdate_Click across postbacks.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Newtonsoft.Json;
using System.Data.Common;
using System.Resources;

public partial class FMS_AuditorMappingWithBranches : System.Web.UI.Page
{
    private const string kMasterDataSet = "vsMasterDataSet";
    private const string kMasterID = "vsMasterID";

    /// <summary>
    /// Holds the MappingID being edited; Guid.Empty means no row is selected, and btnUpdate_Click
    /// refuses to run in that state.
    /// </summary>
    private Guid vsMasterID
    {
        set { ViewState[kMasterID] = value; }
        get { if (ViewState[kMasterID] != null) return new Guid(ViewState[kMasterID].ToString()); else return Guid.Empty; }
    }

    /// <summary>
    /// The mapping list is kept in view state so paging, searching and exporting on later postbacks
    /// need no new database query.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        set { ViewState[kMasterDataSet] = value; }
        get { if (ViewState[kMasterDataSet] != null) return ((DataSet)ViewState[kMasterDataSet]); else return null; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(CeaseFireLibrary.SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // Runs on every request, before the postback check, so the Enter-key attributes are
            // applied on postbacks as well as on the first load.
            SetCtrlFocus();
            MessageBox.Visible = false;
            if (!this.Page.IsPostBack)
            {
                string menuName = CeaseFireLibrary.Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(menuName))
                {
                    lblheader.Text = menuName;
                }
                // On first load the list card is shown, the entry card is hidden, and the entry
                // form is set to Save mode.
                cardInput.Visible = false;
                cardList.Visible = true;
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
            txtSearch.Focus();
        }
    }

    /// <summary>
    /// Replaces the cached DataSet with fresh data; callers must then call FillGridView for the
    /// grid to show it.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = CeaseFireLibrary.InformationManager.GetAuditorMappingWithBranches();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Escapes text so it can be used inside a quoted LIKE pattern in DataTable.Select: the
    /// wildcards and brackets * % [ ] are wrapped in brackets, and a single quote is doubled so the
    /// string literal stays closed. For example, "50%" becomes "50[%]" and "O'Neil" becomes
    /// "O''Neil". Callers check for null or empty first, because a null value would throw on
    /// value.Length.
    /// </summary>
    private static string EscapeLikeValue(string value)
    {
        StringBuilder sb = new StringBuilder(value.Length);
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
    /// Binds the grid in one of three ways: the full table when the search box is empty, only the
    /// matching rows when it has text, or nothing when there is no data or no row matches. Export
    /// is shown only while there are rows to export.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // A substring match on either column; a search for "north" keeps any row whose
                    // Office Name or Employee Name contains it.
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Office Name] like '%" + EscapeLikeValue(txtSearch.Text) + "%' or [Employee Name] like '%" + EscapeLikeValue(txtSearch.Text) + "%'");
                    if (dr != null && dr.Length > 0)
                    {
                        // CopyToDataTable throws on an empty array, which is why the length check
                        // comes before it.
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

    private void SetCtrlFocus()
    {
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToddlist(txtOfficeName, ddlEmployee);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesddlistToTxtBox(ddlEmployee, txtEmployeeName);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtEmployeeName, htmlSave);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }

    /// <summary>
    /// Resetting vsMasterID here means Update cannot run again until a row is picked from the grid
    /// once more.
    /// </summary>
    private void ClearControl()
    {
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;
        txtOfficeName.Text = string.Empty;
        txtEmployeeName.Text = string.Empty;
        txtOfficeName.Focus();
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // An office name that does not resolve gives Guid.Empty, and the save stops before
            // anything is written.
            Guid OfficeID = CeaseFireLibrary.PKMaster.GetOfficeID(CeaseFireLibrary.Helper.GetCode(txtOfficeName.Text));
            if (OfficeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Office Name !");
                txtOfficeName.Focus();
                return;
            }
            Guid EmployeeID = CeaseFireLibrary.PKMaster.GetEmployeeID(CeaseFireLibrary.Helper.GetCode(txtEmployeeName.Text));
            if (EmployeeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Employee Name !");
                txtEmployeeName.Focus();
                return;
            }

            DataRow dr = CeaseFireLibrary.TransactionManager.CreateDataRow("FMS_AuditorMappingWithBranches");
            // Every new mapping gets a new MappingID and starts active; the active flag can only
            // be changed later through Update.
            dr["MappingID"] = System.Guid.NewGuid();
            dr["OfficeID"] = OfficeID;
            dr["EmployeeID"] = EmployeeID;
            dr["IsActive"] = true;
            CeaseFireLibrary.TransactionManager.Save(dr, "FMS_AuditorMappingWithBranches");

            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            ClearControl();
            SetCtrlFocus();
            // The cache is reloaded after the save so the grid shows the new row.
            GetData();
            FillGridView();
            txtOfficeName.Focus();
        }
        catch (Exception ex)
        {
            // Tries to refresh the grid even when the save failed; any error from that refresh is
            // ignored so the message shown is the save's own exception.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception) { }
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtOfficeName.Focus();
        }
    }

    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            // vsMasterID is set only by lnkUpdate_Click, so this stops an update started from Add
            // mode or after Cancel.
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtOfficeName.Focus();
                return;
            }


            Guid OfficeID = CeaseFireLibrary.PKMaster.GetOfficeID(CeaseFireLibrary.Helper.GetCode(txtOfficeName.Text));
            if (OfficeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Office Name !");
                txtOfficeName.Focus();
                return;
            }
            Guid EmployeeID = CeaseFireLibrary.PKMaster.GetEmployeeID(CeaseFireLibrary.Helper.GetCode(txtEmployeeName.Text));
            if (EmployeeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Employee Name !");
                txtEmployeeName.Focus();
                return;
            }

            // Reads the stored row by MappingID and changes only OfficeID, EmployeeID and
            // IsActive; other columns keep their stored values.
            DataRow dr = CeaseFireLibrary.InformationManager.GetDataRow("FMS_AuditorMappingWithBranches", "MappingID", vsMasterID.ToString());
            dr["OfficeID"] = OfficeID;
            dr["EmployeeID"] = EmployeeID;
            dr["IsActive"] = chkIsActive.Checked;
            CeaseFireLibrary.TransactionManager.Update(dr, "FMS_AuditorMappingWithBranches");

            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            // A successful update returns the page to the list view; a failed one keeps the entry
            // card open.
            cardInput.Visible = false;
            cardList.Visible = true;
            txtSearch.Focus();
        }
        catch (Exception ex)
        {

            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtOfficeName.Focus();
        }
    }

    /// <summary>
    /// Leaves the grid as it is and does not reload the data; it clears the form and switches back
    /// to the list.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            ClearControl();
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = false;
            cardList.Visible = true;
            cardInput.Visible = false;
            cardList.Visible = true;
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtOfficeName.Focus();
        }
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            cardInput.Visible = true;
            cardList.Visible = false;
            htmlSave.Visible = true;
            htmlUpdate.Visible = false;
            txtOfficeName.Focus();
        }
        catch (Exception ex)
        {
            txtSearch.Focus();
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// The row's CommandArgument holds its MappingID; the form is filled from the cached DataSet,
    /// not from the database.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lnkUpdate = sender as LinkButton;

            vsMasterID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lnkUpdate.CommandArgument);
            ViewRecord();
            SetCtrlFocus();
            DisableEnable(true);
            // Hides Save, shows Update and shows the active row, so the same card works as an edit
            // form.
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            trActive.Visible = true;
            cardInput.Visible = true;
            cardList.Visible = false;
            txtOfficeName.Focus();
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
    /// Keeps the current search text, because FillGridView reapplies the filter for the new page.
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
            txtOfficeName.Focus();
        }

    }

    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // Hides cell index 2 in the header and in each data row, so the column is still bound
            // but not shown; footer and pager rows keep it.
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
            {
                e.Row.Cells[2].Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtOfficeName.Focus();
        }
    }

    private void ViewRecord()
    {
        try
        {
            // Looks up the selected row in the cached table by its MappingID as a string literal;
            // if nothing matches, the form is left as it is.
            DataRow[] dr = vsMasterDataSet.Tables[0].Select("[MappingID]= '" + vsMasterID + "'");
            if (dr != null && dr.Length > 0)
            {
                txtOfficeName.Text = dr[0]["Office Name"].ToString();
                txtEmployeeName.Text = dr[0]["Employee Name"].ToString();
                // Only an Active value equal to "YES", compared without regard to case, ticks the
                // box; any other value, including empty, clears it.
                if (dr[0]["Active"].ToString().ToUpper() == "YES")
                {
                    chkIsActive.Checked = true;
                }
                else
                {
                    chkIsActive.Checked = false;
                }
                txtOfficeName.Focus();
                SetCtrlFocus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    private void DisableEnable(bool flag)
    {
        txtOfficeName.Enabled = flag;
        txtEmployeeName.Enabled = flag;
    }

    /// <summary>
    /// Exports the same rows the grid shows. If a search matches nothing, the cloned table keeps
    /// the columns and no rows, so the file has headers only.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                DataTable dt = vsMasterDataSet.Tables[0].Clone();
                if (!(String.IsNullOrEmpty(txtSearch.Text)))
                {
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Office Name] like '%" + EscapeLikeValue(txtSearch.Text) + "%' or [Employee Name] like '%" + EscapeLikeValue(txtSearch.Text) + "%'");
                    if (dr != null && dr.Length > 0)
                        dt = dr.CopyToDataTable();
                }
                else
                {
                    dt = vsMasterDataSet.Tables[0].Copy();
                }
                // Puts an SL# column first and numbers the rows from 1; with three rows the values
                // are 1, 2 and 3.
                dt.Columns.Add("SL#", System.Type.GetType("System.Int32")).SetOrdinal(0);
                for (int i = 0; i < dt.Rows.Count; i++)
                    dt.Rows[i]["SL#"] = i + 1;
                CeaseFireLibrary.ExportToExcel.ConvertDtToExcel(dt, "AuditorMappingWithBranches", "");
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
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    protected void ddlEmployee_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // When "SELF" is chosen, focus goes to the office box if it is still empty, and to the
            // employee box otherwise.
            if (ddlEmployee.SelectedValue.ToUpper() == "SELF")
            {
                if (string.IsNullOrEmpty(txtOfficeName.Text))
                {
                    txtOfficeName.Focus();
                }
                else
                {
                    txtEmployeeName.Focus();
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
}
