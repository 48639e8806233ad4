/*
 * Code-behind for a vendor master page that lists vendors in a searchable, pageable grid and lets
 * users add, edit and export them to Excel. The vendor list is fetched by GetData into view state,
 * and FillGridView, paging, ViewRecord and lnkExport_Click all read that copy rather than querying
 * again. Two cards share the page: Card(true) shows the list and Card(false) shows the input form.
 * vsMasterID tells the modes apart: Guid.Empty means a new record and is saved with btnSave_Click.
 * A vendor ID set by lnkUpdate_Click is written back with btnUpdate_Click, after which the data is
 * reloaded and the grid rebound.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CeaseFireLibrary;


public partial class FMS_VendorMaster : System.Web.UI.Page
{
    /// <summary>
    /// View-state keys behind the two properties below; the dataset and the selected ID survive
    /// postbacks only through these entries.
    /// </summary>
    private const string kMasterDataSet = "vsMasterDataSet";
    private const string kMasterID = "vsMasterID";

    /// <summary>
    /// Runs on every request; MessageBox is hidden first so a message appears only on the request
    /// whose handler calls Show.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Without a company name in session the user is sent to the login page before anything
            // else is set up.
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            SetCtrlFocus();
            MessageBox.Visible = false;
            if (!this.Page.IsPostBack)
            {
                // The header label keeps its markup text when no menu name is found for this key.
                string MenuName = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(MenuName))
                {
                    lblheader.Text = MenuName;
                }
                // The first request opens on the list card, fills view state from the database and
                // binds the grid, with the form in add mode.
                Card(true); GetData(); FillGridView();


                htmlSave.Visible = true;
                htmlUpdate.Visible = false;

                txtSearch.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Failure, ex.Message);
        }
    }
    /// <summary>
    /// Selected vendor ID, stored as a Guid and parsed back from its string form; Guid.Empty means
    /// no record is selected, which ClearControl sets and btnUpdate_Click rejects.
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
    /// Vendor list held across postbacks; null until GetData has run successfully.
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
    /// <summary>
    /// true shows the grid card and hides the input card; false does the reverse, so exactly one is
    /// visible.
    /// </summary>
    private void Card(bool flag)
    {
        try
        {
            cardInput.Visible = !flag; cardList.Visible = flag;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Failure, ex.Message);
        }
    }

    /// <summary>
    /// If the fetch throws, the error is shown and the previous view-state dataset is left
    /// unchanged.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetVendorMaster();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Failure, ex.Message);
        }
    }
    private void FillGridView()
    {
        try
        {
            // The grid binds only from the copy held in view state, which GetData fills.
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // Prefix match on vendor name: typing "AB" filters with "[Vendor Name] like
                    // 'AB%'", the search text first passing through Helper.EscapeLikeValue.
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Vendor Name] like '" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (dr != null && dr.Length > 0)
                    {
                        // Matching rows are copied into a new table for binding; with no match the
                        // grid is bound to nothing and the export link is hidden.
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
            MessageBox.Show(Message.MessageType.Failure, ex.Message);

        }
    }
    /// <summary>
    /// Wires the Enter key to move through the form fields in order and, from the search box, to
    /// press Search; it is called on each load and again after handlers change the button state.
    /// </summary>
    private void SetCtrlFocus()
    {
        try
        {
            EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtVendorType, txtVendorCode);
            EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtVendorCode, txtVendorName);
            EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtVendorName, txtAddress);
            EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtAddress, txtState);
            EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtState, txtCity);
            EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtCity, txtPhone);
            EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPhone, txtGSTNo);
            // The last link depends on which button is visible when this runs: in add mode Enter
            // on GST No goes to Save, in edit mode it passes through the Active checkbox to
            // Update.
            if (htmlSave.Visible == true)
            {
                EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtGSTNo, htmlSave);
            }
            else
            {
                EnterKeyHelper.AddAttributesTxtBoxToChkBox(txtGSTNo, chkIsActive);
                EnterKeyHelper.AddAttributesChkBoxToHtmlButton(chkIsActive, htmlUpdate);
            }
            EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);

        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Failure, ex.ToString());
        }
    }
    /// <summary>
    /// Returns the form to add mode: Update and the Active row hidden, Save shown, selected ID
    /// cleared and every text box emptied.
    /// </summary>
    private void ClearControl()
    {
        try
        {
            htmlUpdate.Visible = false; trActive.Visible = false; htmlSave.Visible = true;
            vsMasterID = Guid.Empty;
            txtVendorType.Text = string.Empty;
            txtVendorCode.Text = String.Empty;
            txtVendorName.Text = string.Empty;
            txtAddress.Text = string.Empty;
            txtCity.Text = string.Empty;
            txtState.Text = string.Empty;
            txtPhone.Text = string.Empty;
            txtGSTNo.Text = string.Empty;

            txtVendorType.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Failure, ex.ToString());

        }
    }

    /// <summary>
    /// Checks run in order and stop at the first failure with a message and focus: type, code and
    /// name are required, then phone, city, vendor type and an optional GST number.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(txtVendorType.Text))
            {
                MessageBox.Show(Message.MessageType.Failure, "Please Enter Vendor Type !");
                txtVendorType.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtVendorCode.Text))
            {
                MessageBox.Show(Message.MessageType.Failure, "Please Enter Vendor Code !");
                txtVendorType.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtVendorName.Text))
            {
                MessageBox.Show(Message.MessageType.Failure, "Please Enter Vendor Name !");
                txtVendorType.Focus();
                return;
            }

            // The phone is validated with false as the second argument; the other fields are
            // checked only for emptiness at this point.
            if (!Helper.ValidatePhoneNo(txtPhone.Text, false))
            {
                MessageBox.Show(Message.MessageType.Failure, "Please Enter Correct Phone !");
                txtPhone.Focus();
                return;
            }
            // The city is resolved through Helper.GetCode on the box text and then looked up;
            // Guid.Empty from the lookup means it was not found.
            Guid cityID = PKMaster.GetCityID(Helper.GetCode(txtCity.Text));
            if (cityID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Failure, "Please Enter City Name !");
                txtCity.Focus();
                return;
            }
            Guid vendorTypeID = PKMaster.GetVendorTypeIDByName(txtVendorType.Text);
            if (vendorTypeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Failure, "Please Enter Vendor Type !");
                txtVendorType.Focus();
                return;
            }
            // The state is used only to get the state code for the GST check; no state column is
            // written to the vendor row.
            Guid StateID = PKMaster.GetStateIDByName(txtState.Text);
            string _msg; if (!string.IsNullOrEmpty(txtGSTNo.Text))
            {
                 // ValidateGSTIN returns the text "SUCCESS" when the number passes, otherwise the
                 // message shown to the user.
                 _msg = Helper.ValidateGSTIN(txtGSTNo.Text, PKMaster.GetStateCodeByStateID(StateID));
                if (_msg != "SUCCESS")
                {
                    MessageBox.Show(Message.MessageType.Failure, _msg);
                    txtGSTNo.Focus();
                    return;
                }
            }

            // The new row gets a fresh VendorID; code, name and address are trimmed and
            // uppercased, phone and GST only trimmed, and every new vendor starts active.
            DataRow drNew = TransactionManager.CreateDataRow("FMS_VendorMaster");
            drNew["VendorID"] = Guid.NewGuid();
            drNew["VendorTypeID"] = vendorTypeID;
            drNew["VendorCode"] = txtVendorCode.Text.Trim().ToUpper();
            drNew["VendorName"] = txtVendorName.Text.Trim().ToUpper();
            drNew["Address"] = txtAddress.Text.Trim().ToUpper();
            drNew["CityID"] = cityID;
            drNew["Phone"] = txtPhone.Text.Trim();
            drNew["IsActive"] = true;
            drNew["GSTNo"] = txtGSTNo.Text.Trim();

            TransactionManager.Save(drNew, "FMS_VendorMaster");

            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");

            // After saving, the form is reset for another entry on the input card, and the list is
            // reloaded so the new vendor appears.
            ClearControl(); SetCtrlFocus(); GetData(); FillGridView();

        }
        catch (Exception ex)
        {
            // The grid is refreshed on failure too; errors from that refresh are swallowed so the
            // original error message is the one displayed.
            try
            {
                GetData(); FillGridView();
            }
            catch (Exception)
            {
                
            }
            MessageBox.Show(Message.MessageType.Failure, ex.Message);

        }
    }

    /// <summary>
    /// Same checks as saving, plus a selected record, though here city and vendor type are resolved
    /// before the phone is checked.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Failure, "Please select the record !");
                txtVendorType.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtVendorType.Text))
            {
                MessageBox.Show(Message.MessageType.Failure, "Please Enter Vendor Type !");
                txtVendorType.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtVendorCode.Text))
            {
                MessageBox.Show(Message.MessageType.Failure, "Please Enter Vendor Code !");
                txtVendorType.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtVendorName.Text))
            {
                MessageBox.Show(Message.MessageType.Failure, "Please Enter Vendor Name !");
                txtVendorType.Focus();
                return;
            }

            Guid cityID = PKMaster.GetCityID(Helper.GetCode(txtCity.Text));
            if (cityID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Failure, "Please Enter City Name !");
                txtCity.Focus();
                return;
            }

            Guid vendorTypeID = PKMaster.GetVendorTypeIDByName(txtVendorType.Text);
            if (vendorTypeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Failure, "Please Enter Vendor Type !");
                txtVendorType.Focus();
                return;
            }

            if (!Helper.ValidatePhoneNo(txtPhone.Text, false))
            {
                MessageBox.Show(Message.MessageType.Failure, "Please Enter Correct Phone !");
                txtPhone.Focus();
                return;
            }

            Guid StateID = PKMaster.GetStateIDByName(txtState.Text);
            string _msg; if (!string.IsNullOrEmpty(txtGSTNo.Text))
            {
                _msg = Helper.ValidateGSTIN(txtGSTNo.Text, PKMaster.GetStateCodeByStateID(StateID));
                if (_msg != "SUCCESS")
                {
                    MessageBox.Show(Message.MessageType.Failure, _msg);
                    txtGSTNo.Focus();
                    return;
                }
            }

            // The stored row is fetched by VendorID and overwritten field by field; unlike saving,
            // IsActive comes from the checkbox.
            DataRow drNew = InformationManager.GetDataRow("FMS_VendorMaster", "VendorID", vsMasterID.ToString());
            drNew["VendorID"] = vsMasterID;
            drNew["VendorTypeID"] = vendorTypeID;
            drNew["VendorCode"] = txtVendorCode.Text.Trim().ToUpper();
            drNew["VendorName"] = txtVendorName.Text.Trim().ToUpper();
            drNew["Address"] = txtAddress.Text.Trim().ToUpper();
            drNew["CityID"] = cityID;
            drNew["Phone"] = txtPhone.Text.Trim();
            drNew["IsActive"] = chkIsActive.Checked;
            drNew["GSTNo"] = txtGSTNo.Text.Trim();

            TransactionManager.Update(drNew, "FMS_VendorMaster");

            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");

            // After a successful update the form is cleared, the data reloaded and the view
            // switched back to the list.
            ClearControl(); SetCtrlFocus(); GetData(); FillGridView(); cardInput.Visible = false; cardList.Visible = true;
            txtVendorType.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Failure, ex.Message);
            txtVendorType.Focus();
        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            // Cancelling discards form input, returns to the list and re-enables the fields.
            ClearControl(); Card(true); SetCtrlFocus(); DisableEnable(true);
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Failure, ex.Message);
            txtVendorType.Focus();
        }
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            Card(false);
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Failure, ex.ToString());
        }
    }

    /// <summary>
    /// The grid link carries the vendor ID in CommandArgument; the form is filled from the
    /// view-state dataset, not from a fresh query.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lnkUpdate = sender as LinkButton;
            vsMasterID = GenericConversion.ConvertToGUID(lnkUpdate.CommandArgument);
            ViewRecord();
            // SetCtrlFocus must run after htmlSave is hidden so the Enter chain ends at the Active
            // checkbox and Update button.
            htmlSave.Visible = false; htmlUpdate.Visible = true; trActive.Visible = true; SetCtrlFocus(); DisableEnable(true);
            Card(false);
            txtVendorType.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Failure, ex.ToString());
        }
    }

    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {

    }

    protected void grdMasterView_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

    }

    /// <summary>
    /// Paging rebinds from view state without refetching, and FillGridView reapplies any search
    /// text to the new page.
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
            MessageBox.Show(Message.MessageType.Failure, ex.Message);
            txtVendorType.Focus();
        }
    }
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // The third cell is hidden in header and data rows alike so headings stay aligned with
            // their values; other row types are left as they are.
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
            {
                e.Row.Cells[2].Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Failure, ex.Message);
            txtVendorType.Focus();
        }
    }
    /// <summary>
    /// Looks up the selected vendor by ID in view state and copies its display columns, such as
    /// "Vendor Type" and "GST No", into the form; if no row matches, the form keeps its current
    /// values.
    /// </summary>
    private void ViewRecord()
    {
        DataRow[] dr = vsMasterDataSet.Tables[0].Select("[VendorID]= '" + vsMasterID + "'");
        if (dr != null && dr.Length > 0)
        {
            txtVendorType.Text = dr[0]["Vendor Type"].ToString();
            txtVendorCode.Text = dr[0]["Vendor Code"].ToString();
            txtVendorName.Text = dr[0]["Vendor Name"].ToString();
            txtAddress.Text = dr[0]["Address"].ToString();
            txtCity.Text = dr[0]["City"].ToString();
            txtState.Text = dr[0]["State"].ToString();
            txtPhone.Text = dr[0]["Phone"].ToString();
            txtGSTNo.Text = dr[0]["GST No"].ToString();
            // The Active column holds text, so "Yes" in any letter case checks the box and any
            // other value clears it.
            if (dr[0]["Active"].ToString().ToUpper() == "YES")
            {
                chkIsActive.Checked = true;
            }
            else
            {
                chkIsActive.Checked = false;
            }
            txtVendorType.Focus();
            SetCtrlFocus();
        }
    }
    /// <summary>
    /// Sets the enabled state of every form field together; the search box is not affected.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        txtVendorType.Enabled = flag;
        txtVendorCode.Enabled = flag;
        txtVendorName.Enabled = flag;
        txtAddress.Enabled = flag;
        txtCity.Enabled = flag;
        txtState.Enabled = flag;
        txtPhone.Enabled = flag;
        chkIsActive.Enabled = flag;
        txtGSTNo.Enabled = flag;
    }

    /// <summary>
    /// Exports the rows the grid would show: all rows with no search text, or the prefix matches
    /// with one.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                // Starting from an empty clone keeps the columns when a search finds nothing, so
                // the export then has headers only.
                DataTable dt = vsMasterDataSet.Tables[0].Clone();
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Vendor Name] like '" + Helper.EscapeLikeValue(txtSearch.Text) + "%'");
                    if (dr != null && dr.Length > 0)
                    {
                        dt = dr.CopyToDataTable();
                    }
                }
                else
                {
                    dt = vsMasterDataSet.Tables[0].Copy();
                }
                // A running serial number is inserted as the first column; three rows get SL# 1, 2
                // and 3.
                dt.Columns.Add("SL#", typeof(System.Int32)).SetOrdinal(0);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["SL#"] = i + 1;
                }
                ExportToExcel.ConvertDtToExcel(dt, "FMS_VendorMaster","");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Failure, ex.Message);
        }
    }

    /// <summary>
    /// Unlike paging, Search refetches from the database before filtering, so it also picks up
    /// changes saved since the page loaded.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            GetData();
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Failure, ex.Message);
           
        }
    }
}
