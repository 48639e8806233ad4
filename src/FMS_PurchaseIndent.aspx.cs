/*
 * Builds a purchase indent for the session's office one line at a time, then issues a PI number
 * for it. FillGridView loads the employee's open indent lines into a view-state DataSet and the
 * grid. The first row's PISummaryID tells btnAdd_Click whether to reuse that summary or create
 * one, and btnGeneratePI_Click stamps the number on it. Choosing an item shows its stock or, if
 * the item is already on the indent, its quantity, date and balance, and locks those fields. Saves
 * and PI generation each run in a DbTransaction, and btnSaveContinue_Click unlocks the item fields
 * for the next item.
 */
using CeaseFireLibrary;
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class FMS_PurchaseIndent : System.Web.UI.Page
{
    /// <summary>
    /// View state key for the cached indent lines.
    /// </summary>
    private const string kDataSet = "vsDataSet";

    /// <summary>
    /// Open indent lines from GetPIIndent_Request, cached across postbacks. Row 0 supplies the
    /// PISummaryID and "PI Date" used by the page, and null means nothing is loaded.
    /// </summary>
    private DataSet vsDataSet
    {
        get { if (ViewState[kDataSet] != null) { return ViewState[kDataSet] as DataSet; } else { return null; } }
        set { ViewState[kDataSet] = value; }
    }

    #region Page Load

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            { Response.Redirect("~/LogIn.aspx"); }
            // Runs on every request, postbacks included, so the Enter-key wiring is added to the
            // controls each time.
            SetCtrlFocus();
            MessageBox.Visible = false;
            if (!Page.IsPostBack)
            {
                string strMenuName = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(strMenuName)) { lblheader.Text = strMenuName; }
                // The PI date starts as today; FillGridView replaces it with the existing indent's
                // "PI Date" when lines exist.
                txtPIDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
                FillGridView();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Reloads the open lines. With rows, the header date comes from row 0 and focus goes to
    /// supplier for another line; with none, the grid is emptied and focus goes to item.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            vsDataSet = InformationManager.GetPIIndent_Request(SessionManager.EmployeeID);
            if (vsDataSet != null && vsDataSet.Tables.Count > 0 && vsDataSet.Tables[0].Rows.Count > 0)
            {
                grdTransaction.DataSource = vsDataSet;
                grdTransaction.DataBind();
                txtPIDate.Text = vsDataSet.Tables[0].Rows[0]["PI Date"].ToString();
                txtSupplierName.Focus();
            }
            else
            {
                grdTransaction.DataSource = null;
                grdTransaction.DataBind();
                txtItem.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Setting Focus on Perticular control
    /// </summary>

    private void SetCtrlFocus()
    {
        // Enter moves quantity → expected delivery → supplier → brand → rate → remarks, and from
        // remarks to the htmlAdd button.
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtQuantity, txtExpectedDeliveryDate);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtExpectedDeliveryDate, txtSupplierName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtSupplierName, txtBrandName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBrandName, txtRate);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtRate, txtRemarks);

        EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtRemarks, htmlAdd);
    }

    /// <summary>
    /// Used to clear control
    /// </summary>

    private void ClearDetailControl()
    {
        // Clears only the supplier-side fields, keeping item, quantity and delivery date, so
        // another supplier line can follow for the same item.
        txtSupplierName.Text = string.Empty;
        txtBrandName.Text = string.Empty;
        txtRate.Text = string.Empty;
        txtRemarks.Text = string.Empty;
        txtSupplierName.Focus();
    }

    /// <summary>
    /// Full reset after a PI is issued: drops the cache and the grid, blanks every entry field and
    /// puts the PI date back to today.
    /// </summary>
    private void ClearAllControl()
    {
        vsDataSet = null;
        grdTransaction.DataSource = null;
        grdTransaction.DataBind();
        txtItem.Text = string.Empty;
        txtPIDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
        txtQuantity.Text = string.Empty;
        txtExpectedDeliveryDate.Text = string.Empty;
        txtBalanceQuantity.Text = string.Empty;
        txtSupplierName.Text = string.Empty;
        txtBrandName.Text = string.Empty;
        txtRate.Text = string.Empty;
        txtRemarks.Text = string.Empty;
        txtItem.Focus();
    }

    #endregion Page Load

    #region SaveRecord

    /// <summary>
    /// An unknown item clears the box. Otherwise stock in hand for the session office is shown,
    /// then replaced by the existing line's values if the item is already on the indent, and the
    /// item fields are locked.
    /// </summary>
    protected void txtItem_TextChanged(object sender, EventArgs e)
    {
        try
        {
            Guid ItemID = PKMaster.GetItemID(Helper.GetCode(txtItem.Text));
            if (ItemID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please check item name: " + txtItem.Text);
                txtItem.Text = string.Empty;
                return;
            }
            txtBalanceQuantity.Text = InformationManager.FMS_Get_StockInHand(SessionManager.OfficeID, ItemID).ToString();

            string strItemName = Helper.GetName(txtItem.Text);
            // Single quotes are doubled for the Select filter: "O'Ring" becomes [Item Name] =
            // 'O''Ring'.
            DataRow[] drRow = vsDataSet.Tables[0].Select("[Item Name] = '" + (strItemName == null ? null : strItemName.Replace("'", "''")) + "'");
            if (drRow != null && drRow.Length > 0)
            {
                txtExpectedDeliveryDate.Text = drRow[0]["ExpectedDeliveryDate"].ToString();
                txtQuantity.Text = drRow[0]["Qty"].ToString();
                txtBalanceQuantity.Text = drRow[0]["Balance Qty"].ToString();
                DisableEnable(false);
                txtSupplierName.Focus();
            }
            else
            { txtQuantity.Focus(); }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtItem.Focus();
        }
    }

    /// <summary>
    /// Adds one line: item, quantity, delivery date, supplier, brand and rate are checked in order,
    /// stopping at the first failure. The summary row is created only when no indent is loaded.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            //ITEM
            Guid ItemID = PKMaster.GetItemID(Helper.GetCode(txtItem.Text));
            if (ItemID == System.Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Item Name !");
                txtItem.Focus();
                return;
            }

            //Quantity
            Int32 intQty = GenericConversion.ConvertToInt32(txtQuantity.Text);
            if (intQty <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Quantity !");
                txtQuantity.Focus();
                return;
            }

            //Balance Quantity
            Int32 intBalanceQty = GenericConversion.ConvertToInt32(txtBalanceQuantity.Text);

            //Expected Delivery Date
            DateTime dtExpectedDeliveryDate = GenericConversion.ConvertToDateTime(txtExpectedDeliveryDate.Text);
            // Same rules as other dates here: MinValue and MaxValue are rejected, and any date
            // before today is rejected on the date part alone.
            if (dtExpectedDeliveryDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Expected Delivery Date !");
                txtExpectedDeliveryDate.Focus();
                return;
            }
            if (dtExpectedDeliveryDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Expected Delivery Date !");
                txtExpectedDeliveryDate.Focus();
                return;
            }

            if (dtExpectedDeliveryDate.Date < DateTime.Now.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Expected Delivery Date can not be less than current date !");
                txtExpectedDeliveryDate.Focus();
                return;
            }

            //Supplier
            Guid SupplierID = PKMaster.GetSupplierIDByName(txtSupplierName.Text);
            // An unknown supplier is saved in upper case and looked up again; the line is refused
            // only if that second lookup also fails.
            if (SupplierID == Guid.Empty)
            {
                TransactionManager.SaveSupplier(txtSupplierName.Text.ToUpper(), SessionManager.EmployeeID);
                SupplierID = PKMaster.GetSupplierIDByName(txtSupplierName.Text);
                if (SupplierID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Supplier Name !");
                    txtSupplierName.Focus();
                    return;
                }
            }

            //Brand
            if (string.IsNullOrEmpty(txtBrandName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please check brand name !");
                txtBrandName.Focus();
                return;
            }

            // The brand must be non-empty and at most 200 characters, measured before Trim, so 201
            // characters are rejected; it is saved trimmed and in upper case.
            if (!string.IsNullOrEmpty(txtBrandName.Text) && txtBrandName.Text.Length > 200)
            {
                MessageBox.Show(Message.MessageType.Error, "Only 200 character allowed !");
                txtBrandName.Focus();
                return;
            }

            //Rate
            Decimal decRate = GenericConversion.ConvertToDecimal(txtRate.Text);
            // The rate must be above zero, so 0 and negatives are rejected.
            if (decRate <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "Please check rate !");
                txtRate.Focus();
                return;
            }

            //PI Summary
            Guid OfficeID = SessionManager.OfficeID;

            // Only row 0 is read for the summary ID; when no lines are loaded, the ID stays empty
            // and a new summary is built below.
            Guid PISummaryID = Guid.Empty;
            if (vsDataSet != null && vsDataSet.Tables.Count > 0 && vsDataSet.Tables[0].Rows.Count > 0)
            {
                PISummaryID = GenericConversion.ConvertToGUID(vsDataSet.Tables[0].Rows[0]["PISummaryID"].ToString());
            }

            DataRow drFMS_PISummary = null;
            if (PISummaryID == Guid.Empty)
            {
                PISummaryID = Guid.NewGuid();
                drFMS_PISummary = TransactionManager.CreateDataRow("FMS_PISummary");
                drFMS_PISummary["PISummaryID"] = PISummaryID;
                drFMS_PISummary["OfficeID"] = OfficeID;
                drFMS_PISummary["CreatedBy"] = SessionManager.EmployeeID;
                drFMS_PISummary["PIDate"] = GenericConversion.ConvertToDateTime(txtPIDate.Text);
                drFMS_PISummary["IsProcessCompleted"] = false;
            }

            //PI Detail
            DataRow drFMS_PIDetail = TransactionManager.CreateDataRow("FMS_PIDetail");
            drFMS_PIDetail["PIDetailID"] = Guid.NewGuid();
            drFMS_PIDetail["PISummaryID"] = PISummaryID;
            drFMS_PIDetail["ItemID"] = ItemID;
            drFMS_PIDetail["Quantity"] = intQty;
            drFMS_PIDetail["BalanceQuantity"] = intBalanceQty;
            drFMS_PIDetail["ExpectedDeliveryDate"] = dtExpectedDeliveryDate;
            drFMS_PIDetail["SupplierID"] = SupplierID;
            drFMS_PIDetail["BrandName"] = txtBrandName.Text.Trim().ToUpper();
            drFMS_PIDetail["Rate"] = decRate;
            drFMS_PIDetail["Remarks"] = txtRemarks.Text.Trim().ToUpper();

            // The summary, when new, and the detail row share one transaction, so a failed detail
            // save rolls back a summary created in the same click.
            DbTransaction myTransaction = TransactionManager.CreateTransaction();
            try
            {
                if (drFMS_PISummary != null && !TransactionManager.Save(drFMS_PISummary, "FMS_PISummary", myTransaction))
                {
                    if (myTransaction != null && myTransaction.Connection != null) { myTransaction.Rollback(); }
                    MessageBox.Show(Message.MessageType.Error, "Error in saving record !");
                    return;
                }

                if (!TransactionManager.Save(drFMS_PIDetail, "FMS_PIDetail", myTransaction))
                {
                    if (myTransaction != null && myTransaction.Connection != null) { myTransaction.Rollback(); }
                    MessageBox.Show(Message.MessageType.Error, "Error in saving record !");
                    return;
                }

                myTransaction.Commit();
                MessageBox.Show(Message.MessageType.Information, "Record added successfully !");
                // After the commit, the supplier-side fields are cleared and the grid is reloaded,
                // so vsDataSet now carries the summary ID for the next add. The item fields stay
                // locked.
                ClearDetailControl();
                SetCtrlFocus();
                FillGridView();
                DisableEnable(false);
                txtSupplierName.Focus();
            }
            catch (Exception ex)
            {
                if (myTransaction != null && myTransaction.Connection != null) { myTransaction.Rollback(); }
                // The grid is reloaded to resync the cache, and any error from that reload is
                // discarded so the original message is the one shown.
                try { FillGridView(); } catch (Exception) { }
                MessageBox.Show(Message.MessageType.Error, ex.Message);
                txtSupplierName.Focus();
            }
        }
        catch (Exception ex)
        {
            try { FillGridView(); } catch (Exception) { }
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtSupplierName.Focus();
        }
    }

    /// <summary>
    /// Saves nothing: it unlocks and blanks item, quantity and delivery date so a different item
    /// can be added to the same indent.
    /// </summary>
    protected void btnSaveContinue_Click(object sender, EventArgs e)
    {
        try
        {
            DisableEnable(true);
            txtItem.Text = string.Empty;
            txtQuantity.Text = string.Empty;
            txtExpectedDeliveryDate.Text = string.Empty;
            txtItem.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtItem.Focus();
        }
    }

    /// <summary>
    /// With no cached lines it throws, and the outer catch shows the message. Otherwise a counter
    /// value is drawn and GeneratePI runs, both on the same transaction.
    /// </summary>
    protected void btnGeneratePI_Click(object sender, EventArgs e)
    {
        try
        {
            //PI Summary
            Guid PISummaryID = Guid.Empty;
            if (vsDataSet != null && vsDataSet.Tables.Count > 0 && vsDataSet.Tables[0].Rows.Count > 0)
            {
                PISummaryID = GenericConversion.ConvertToGUID(vsDataSet.Tables[0].Rows[0]["PISummaryID"].ToString());
            }
            else { throw new Exception("There is no data to generate PI number !"); }

            DbTransaction myTransaction = TransactionManager.CreateTransaction();
            try
            {
                //Pick PI Number
                string PINumber = UniqueCounter.GetUniqeCounter(CounterName.PINUMBER, myTransaction);
                // An empty number or a false GeneratePI result rolls back and throws. The inner
                // catch then reaches Rollback only if the connection is still present, reloads the
                // grid and shows the message.
                if (string.IsNullOrEmpty(PINumber))
                {
                    if (myTransaction != null && myTransaction.Connection != null) { myTransaction.Rollback(); }
                    throw new Exception("There is issue in generating PI number !");
                }

                bool blnResult = TransactionManager.GeneratePI(PISummaryID, SessionManager.EmployeeID, PINumber, myTransaction);
                if (blnResult)
                {
                    myTransaction.Commit();
                    // After the commit, the page is reset and unlocked and the grid reloaded; the
                    // new number is shown in the message and left in txtPINumber.
                    ClearAllControl();
                    DisableEnable(true);
                    FillGridView();
                    MessageBox.Show(Message.MessageType.Information, "PI Number: <b>" + PINumber + " </b>is generated successfully !");
                    txtPINumber.Text = PINumber;
                }
                else
                {
                    if (myTransaction != null && myTransaction.Connection != null) { myTransaction.Rollback(); }
                    throw new Exception("There is issue in generating PI number !");
                }
            }
            catch (Exception ex)
            {
                if (myTransaction != null && myTransaction.Connection != null) { myTransaction.Rollback(); }
                try { FillGridView(); } catch (Exception) { }
                MessageBox.Show(Message.MessageType.Error, ex.Message);
                txtSupplierName.Focus();
            }
        }
        catch (Exception ex)
        {
            try { FillGridView(); } catch (Exception) { }
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtItem.Focus();
        }
    }

    #endregion SaveRecord

    #region GridView Event

    #region grdTransaction

    /// <summary>
    /// CommandName is compared case-insensitively, but only a link whose text is exactly "Delete"
    /// acts. Its CommandArgument is the PIDetailID, and the delete runs outside any transaction
    /// using a row that holds only the key.
    /// </summary>
    protected void grdTransaction_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            if (e.CommandName.ToUpper() == "VIEW"
                || e.CommandName.ToUpper() == "DELETE"
                || e.CommandName.ToUpper() == "EDIT"
                || e.CommandName.ToUpper() == "UPDATE")
            {
                string strCommandText = ((LinkButton)e.CommandSource).Text;
                if (strCommandText == "Delete")
                {
                    Guid PIDetailID = new Guid(e.CommandArgument.ToString());
                    DataRow drFMS_PIDetail = TransactionManager.CreateDataRow("FMS_PIDetail");
                    drFMS_PIDetail["PIDetailID"] = PIDetailID;
                    if (TransactionManager.Delete(drFMS_PIDetail, "FMS_PIDetail"))
                    {
                        MessageBox.Show(Message.MessageType.Information, "Record deleted successfully !");
                        FillGridView();
                        SetCtrlFocus();
                    }
                    else
                    { MessageBox.Show(Message.MessageType.Error, "Please contact to administrator !"); }
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtSupplierName.Focus();
        }
    }

    /// <summary>
    /// Handling RowDeleting, even with an empty body, keeps GridView from throwing for the Delete
    /// command, which grdTransaction_RowCommand processes.
    /// </summary>
    protected void grdTransaction_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
    }

    #endregion grdTransaction

    #endregion GridView Event

    #region DisableEnable

    /// <summary>
    /// Locks (false) or unlocks (true) item, quantity and delivery date together; they are locked
    /// once the chosen item already has a line, so later lines reuse those values.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        txtItem.Enabled = flag;
        txtQuantity.Enabled = flag;
        txtExpectedDeliveryDate.Enabled = flag;
    }

    #endregion DisableEnable

    #region ButtonClick

    /// <summary>
    /// Opens the Request page with ModuleName set to Item Master.
    /// </summary>
    protected void btnItemRequired_ServerClick(object sender, EventArgs e)
    {
        try
        {
            Response.Redirect("../FMS/Request.aspx?ModuleName=Item Master");
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    #endregion ButtonClick
}
