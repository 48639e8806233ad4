/*
 * Maintains the list of bill types on a Web Forms page. The rows are loaded into a DataSet kept in
 * ViewState and bound to a grid, with an optional prefix search, while an input card alternates
 * with the list card for adding or editing one bill type. Save and update build a DataRow, hand it
 * to TransactionManager, then reload the DataSet and rebind the grid. The selected record's ID
 * also lives in ViewState, and Guid.Empty there means add mode. SetCtrlFocus must run after each
 * change of save or update button visibility so the Enter-key wiring matches the mode.
 */
#region Using

using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CeaseFireLibrary;
#endregion

public partial class FMS_BillTypeMaster : System.Web.UI.Page
{
    #region CONSTANTS, ENUMS, DATASET/DATATABLE/DATAVIEW INDEXES

    /// <summary>
    /// Keys under which the two properties below keep their values in ViewState, so the values
    /// survive postbacks of this page.
    /// </summary>
    private const string kMasterDataSet = "vsMasterDataSet";
    private const string kMasterID = "vsMasterID";
    #endregion

    #region VIEW STATE VARIABLES   
    /// <summary>
    /// ID of the record being edited, read back by parsing its stored string form; Guid.Empty when
    /// nothing is stored, which btnUpdate_Click treats as no record selected.
    /// </summary>
    private System.Guid vsMasterID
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
    /// Cached result of GetData, kept in ViewState so paging, searching, viewing and exporting work
    /// on postbacks without fetching again; null until GetData succeeds.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (ViewState[kMasterDataSet] != null)
            {
                return ViewState[kMasterDataSet] as DataSet;
            }
            return null;
        }
        set
        {
            ViewState[kMasterDataSet] = value;
        }
    }
    #endregion

    #region PAGE EVENTS
    /// <summary>
    /// Page_Load event triggers when the page is loaded.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Without a company name in the session the user is sent to the login page;
            // Response.Redirect with only a URL ends the response, so the rest of the load does
            // not run.
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }

            // Runs on every request before the first-load setup, so on the first load it sees the
            // save button's visibility as declared in the markup.
            SetCtrlFocus();
            MessageBox.Visible = false;
            // First load only: start on the list card in add mode with the grid filled; postbacks
            // rely on the values kept in ViewState.
            if (!IsPostBack)
            {
                string name = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(name))
                {
                  lblheader.Text = name;
                }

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
    #endregion

    #region USER DEFINED METHOD

    private void GetData()
    {
        try
        {
            // On failure the error is shown and vsMasterDataSet keeps its previous value, so the
            // grid shows older data or nothing.
            vsMasterDataSet = InformationManager.GetBillTypeMaster();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Binds the grid from the cached DataSet, filtered by the search box when it has text; the
    /// export link is shown only when rows are bound.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            // The null, no-table and no-row cases each bind a null source, clearing rows bound
            // earlier, and hide the export link.
            if (vsMasterDataSet != null)
            {
                if (vsMasterDataSet.Tables.Count > 0)
                {
                    if (vsMasterDataSet.Tables[0].Rows.Count > 0)
                    {

                        // Prefix match on the display column: searching "EL" keeps "ELECTRIC" but
                        // not "CABLE ELECTRIC".
                        if (!string.IsNullOrEmpty(txtSearch.Text))
                        {
                            // Rebuilt from the search box on every call, so paging and saving keep
                            // the current filter; CopyToDataTable gives the grid a separate table.
                            DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Bill Type] like '" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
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
                            // With no search text the whole DataSet is bound; with no DataMember
                            // set the grid takes its first table.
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
                else
                {
                    grdMasterView.DataSource = null;
                    grdMasterView.DataBind();
                    lnkExport.Visible = false;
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
    /// In add mode Enter in the bill type box goes to save; in edit mode it goes to the active
    /// check box and then to update; the search box always goes to search.
    /// </summary>
    private void SetCtrlFocus()
    {
        if (htmlSave.Visible == true)
        {
            EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtBillType, htmlSave);
        }
        else
        {
            EnterKeyHelper.AddAttributesTxtBoxToChkBox(txtBillType, chkIsActive);
            EnterKeyHelper.AddAttributesChkBoxToHtmlButton(chkIsActive, htmlUpdate);
        }
        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }
    /// <summary>
    /// Returns the input card to add mode with an empty field; it leaves card visibility to the
    /// callers.
    /// </summary>
    private void ClearControl()
    {
        htmlUpdate.Visible = false;
        trActive.Visible = false;
        htmlSave.Visible = true;
        vsMasterID = Guid.Empty;
        txtBillType.Text = string.Empty;
        
        txtBillType.Focus();
    }
    #endregion

    #region BUTTON EVENTS

    /// <summary>
    /// The input card stays open after a successful save, so several entries can be typed in a row.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(txtBillType.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Bill Type !");
                txtBillType.Focus();
                return;
            }
            DataRow dr = TransactionManager.CreateDataRow("FMS_BillTypeMaster");
            // The key is generated here, not taken from the form, so each save creates a new row.
            dr["BillTypeID"] = System.Guid.NewGuid();
            // Stored in upper case, so "electric" and "Electric" are both saved as "ELECTRIC".
            dr["BillType"] = txtBillType.Text.ToUpper();
            dr["IsActive"] = true;
           
            
            TransactionManager.Save(dr, "FMS_BillTypeMaster");

            MessageBox.Show(Message.MessageType.Confirmation, "Record added successfully !");           
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
        }
        catch (Exception ex)
        {
            // The grid is refreshed even after a failed save; errors from that refresh are dropped
            // so the message shown is the save's own.
            try
            {
                GetData();
                FillGridView();
            }
            catch (Exception)
            { }
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Writes the edited name and active flag back to the record chosen with lnkUpdate_Click, then
    /// returns to the list.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtBillType.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtBillType.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Bill Type !");
                txtBillType.Focus();
                return;
            }           
            // The row to change is fetched by ID rather than taken from the cached display
            // DataSet, whose column names differ from the table's.
            DataRow dr = InformationManager.GetDataRow("FMS_BillTypeMaster", "BillTypeID", vsMasterID.ToString());
            dr["BillTypeID"] = vsMasterID;
            dr["BillType"] = txtBillType.Text.ToUpper();
            dr["IsActive"] = chkIsActive.Checked;
            
            
            TransactionManager.Update(dr, "FMS_BillTypeMaster");

            MessageBox.Show(Message.MessageType.Confirmation, "Record updated successfully !");           
            ClearControl();
            SetCtrlFocus();
            // Unlike save, a successful update closes the input card and shows the list.
            cardInput.Visible = false;
            cardList.Visible = true;

            GetData();
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtBillType.Focus();
        }
    }
    /// <summary>
    /// Leaves the input card without saving, back in add mode with the fields editable.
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
    #endregion

    #region Event

    #region GridEvent
    /// <summary>
    /// The link's CommandArgument carries the row's ID; the fields are filled from the cached
    /// DataSet and the page switches to update mode.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lb = sender as LinkButton;
            // Kept in ViewState so the later btnUpdate_Click postback knows which record to
            // change.
            vsMasterID = GenericConversion.ConvertToGUID(lb.CommandArgument);
            ViewRecord();
            // Visibility must change before SetCtrlFocus, which picks its wiring from the save
            // button's visibility.
            htmlSave.Visible = false;
            htmlUpdate.Visible = true;
            trActive.Visible = true;
            SetCtrlFocus();
            DisableEnable(true);
            cardInput.Visible = true;
            cardList.Visible = false;
            txtBillType.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    protected void grdMasterView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                // Rebinding through FillGridView takes the new page from the filtered rows when
                // search text is present.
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
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
            {
                // Hides the third column in header and data rows; footer and pager rows are left
                // alone.
                e.Row.Cells[2].Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtBillType.Focus();
        }
    }
    private void ViewRecord()
    {
        // When no cached row matches vsMasterID, the fields keep their current values.
        DataRow[] dr = vsMasterDataSet.Tables[0].Select("[BillTypeID]= '" + vsMasterID + "'");
        if (dr != null && dr.Length > 0)
        {
            txtBillType.Text = dr[0]["Bill Type"].ToString();
            // "YES" in any letter case checks the box; any other value, empty included, clears it.
            if (dr[0]["Active"].ToString().ToUpper() == "YES")
            {
                chkIsActive.Checked = true;
            }
            else
            {
                chkIsActive.Checked = false;
            }
            txtBillType.Focus();
            SetCtrlFocus();
        }
    }
    private void DisableEnable(bool flag)
    {
        txtBillType.Enabled = flag;
        chkIsActive.Enabled = flag;
    }
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                // Clone copies only the columns, so it remains the table when the search matches
                // nothing.
                DataTable dt = vsMasterDataSet.Tables[0].Clone();
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Bill Type] like '" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (dr != null && dr.Length > 0)
                    {
                        dt = dr.CopyToDataTable();
                    }
                }
                else
                {
                    // Copy gives a separate table, so the serial column added below never reaches
                    // the cached DataSet.
                    dt = vsMasterDataSet.Tables[0].Copy();
                }

                // When the search matches nothing, dt is the empty copy, so the sheet has the header only.
                dt.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                // Serial numbers count from 1 in row order: three exported rows get 1, 2 and 3.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["SL#"] = (i + 1);
                }
                ExportToExcel.ConvertDtToExcel(dt, "FMS_BillTypeMaster", "");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Reapplies the search text to the cached DataSet without reloading it.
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
    #endregion
    #endregion
}
