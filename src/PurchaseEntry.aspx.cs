/*
 * Runs the purchase-entry page, which turns a pending purchase indent (PI) into a saved purchase
 * with its bill scan. A grid lists the pending PIs for the session's office and employee. Picking
 * one loads its detail rows into ViewState and into a second grid, where the user enters buy
 * quantity and rate. The three total handlers recompute row and grand totals. Saving checks the
 * bill fields and every row, stores the image, then writes the summary, details and stock changes
 * and closes the PI in one database transaction.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;

public partial class FMS_PurchaseEntry : System.Web.UI.Page
{
    #region DataMember
    /// <summary>
    /// ViewState key for the detail DataSet; the property below is the only reader and writer of
    /// this slot.
    /// </summary>
    private const String kDataSet = "vsDataSet";
    #endregion

    #region Property
    /// <summary>
    /// Holds the detail rows of the PI currently open, kept in ViewState so they survive postbacks
    /// between loading a PI and saving it. The save handler only checks that rows exist here; the
    /// values it saves come from the grid controls.
    /// </summary>
    private DataSet vsDataSet
    {
        get
        {
            // A missing key or a value of another type both read back as null, which the callers
            // treat as no PI loaded.
            if (this.ViewState[kDataSet] != null)
                return this.ViewState[kDataSet] as DataSet;
            else
                return null;
        }
        set { this.ViewState[kDataSet] = value; }
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A session without a company name is sent to the login page before any page work is
            // done.
            if (String.IsNullOrEmpty(CeaseFireLibrary.SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }

            // Runs on every request, including postbacks, so the Enter-key chain on the bill
            // fields is always present.
            SetCtrlFocus();

            // Hidden on each request so a message is shown only by the handler that raises it in
            // this request.
            MessageBox.Visible = false;

            // Header text, the initial card state and the pending list are set only on the first
            // request; later, ViewState keeps them.
            if (!(this.Page.IsPostBack))
            {
                String HeaderText = CeaseFireLibrary.Helper.GetMenuName("FMS MANAGEMENT");

                if (!String.IsNullOrEmpty(HeaderText))
                {
                    lblheader.Text = HeaderText;
                }

                // The page switches between two views: the pending list and the input card.
                // Exactly one is visible at a time.
                cardInput.Visible = false;
                cardList.Visible = true;
                FillGridView();
            }
        }
        catch (System.Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// To fill Gridview and bind it
    /// </summary>
    private void FillGridView()
    {
        try
        {
            // Pending PIs are scoped to the office and employee held in the session.
            DataSet ds = CeaseFireLibrary.InformationManager.FMS_Get_PendingPI_PurchaseEntry(CeaseFireLibrary.SessionManager.OfficeID, CeaseFireLibrary.SessionManager.EmployeeID);
            
            // Any missing or empty result binds null, so rows from an earlier bind do not linger
            // on screen.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                grdPI.DataSource = ds;
                grdPI.DataBind();
            }
            else
            {
                grdPI.DataSource = null;
                grdPI.DataBind();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    
    /// <summary>
    /// To focus correct field while page postback
    /// </summary>
    private void SetCtrlFocus()
    {
        // Sets the order in which Enter moves through the bill fields: purchase supplier, purchase
        // date, bill number, bill date, then the Save button.
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPurchaseSupplierName, txtPurchaseDate);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPurchaseDate, txtBillNo);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBillNo, txtBillDate);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtBillDate, htmlSave);
    }

    /// <summary>
    /// To clear the controls of detail panel
    /// </summary>
    private void ClearDetailControl()
    {
        // Also clears the read-only PI fields, so a failed load does not leave the previous PI's
        // values on the card.
        txtPINumber.Text = String.Empty;
        txtPIDate.Text = String.Empty;
        txtSupplierName.Text = String.Empty;
        txtPurchaseSupplierName.Text = String.Empty;
        txtPurchaseDate.Text = String.Empty;
        txtBillNo.Text = String.Empty;
        txtBillDate.Text = String.Empty;

        txtBillNo.Focus();
    }

    #region Events

    /// <summary>
    /// To view pending PI Entry Detail
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            // Cleared first, so that if this PI has no pending rows, nothing from an earlier PI
            // remains.
            ClearDetailControl();

            LinkButton lnkUpdate = sender as LinkButton;
            // The link carries both keys in one argument as "PISummaryID|SupplierID". For example,
            // "g1|g2" splits into g1 for the PI summary and g2 for the supplier.
            String ID = lnkUpdate.CommandArgument;
            String[] arrValues = ID.Split('|');
            Guid PISummaryID = CeaseFireLibrary.GenericConversion.ConvertToGUID(arrValues[0]);
            Guid SupplierID = CeaseFireLibrary.GenericConversion.ConvertToGUID(arrValues[1]);

            // Stored in ViewState because the save handler later uses it to confirm that a PI is
            // open.
            vsDataSet = CeaseFireLibrary.InformationManager.FMS_Get_PendingPI_PurchaseEntry_Detail(PISummaryID, SupplierID);
            if (vsDataSet != null && vsDataSet.Tables.Count > 0 && vsDataSet.Tables[0].Rows.Count > 0)
            {
                grdPO.DataSource = vsDataSet;
                grdPO.DataBind();

                // The header fields are read from the first detail row; every row is expected to
                // belong to the same PI and supplier.
                txtPINumber.Text = vsDataSet.Tables[0].Rows[0]["PI Number"].ToString();
                txtPIDate.Text = vsDataSet.Tables[0].Rows[0]["PI Date"].ToString();
                txtSupplierName.Text = vsDataSet.Tables[0].Rows[0]["Supplier Name"].ToString();
                // The purchase supplier starts as the PI supplier but stays editable. The save
                // handler resolves it separately, so the purchase can name a different vendor.
                txtPurchaseSupplierName.Text = vsDataSet.Tables[0].Rows[0]["Supplier Name"].ToString();
                // Both dates default to today. The save handler accepts today or yesterday.
                txtPurchaseDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
                txtBillDate.Text = DateTime.Now.ToString("dd/MM/yyyy");

                // Links the Enter key across the grid's quantity and rate boxes, which exist only
                // after the DataBind above.
                SetGridFocus();

                if (grdPO.Rows.Count > 0)
                {
                    TextBox txtBuyQty = (TextBox)grdPO.Rows[0].FindControl("txtBuyQty");
                    txtBuyQty.Focus();
                }

                // The input card is shown only when rows loaded. Otherwise the list is refreshed
                // and stays visible.
                cardInput.Visible = true;
                cardList.Visible = false;
            }
            else
            {
                FillGridView();
                grdPO.DataSource = null;
                grdPO.DataBind();
                MessageBox.Show(Message.MessageType.Error, "There is no pending data for supplier !");
            }
        }
        catch (System.Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// To close detail view
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        try
        {
            // Clears the card and refreshes the list, so a PI saved or closed elsewhere shows its
            // current state.
            ClearDetailControl();
            cardInput.Visible = false;
            cardList.Visible = true;
            FillGridView();
            SetCtrlFocus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// To reset controls of detail view
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        try
        {
            // Resets only the bill fields; the quantities and rates entered in the grid are left
            // as they are.
            SetCtrlFocus();
            txtBillNo.Text = String.Empty;
            txtPurchaseDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
            txtBillDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
            txtBillNo.Focus();
        }
        catch(System.Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// To save purchase information
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            Guid OfficeID = CeaseFireLibrary.SessionManager.OfficeID;
            Guid EmployeeID = CeaseFireLibrary.SessionManager.EmployeeID;

            // Stops a save when no PI detail has been loaded, for example when Save is pressed
            // from the list view.
            if (vsDataSet == null || vsDataSet.Tables.Count == 0 || vsDataSet.Tables[0].Rows.Count <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "There is no record to update !");
                return;
            }

            #region Bill Information

            // A Min or Max date value counts as an unusable entry. The date must then be today or
            // yesterday: if today is day D, then D and D-1 pass, while D-2 and D+1 fail.
            DateTime PurchaseDate = CeaseFireLibrary.GenericConversion.ConvertToDateTime(txtPurchaseDate.Text);

            if (PurchaseDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Purchase Date !");
                txtPurchaseDate.Focus();
                return;
            }
            else if (PurchaseDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Purchase Date !");
                txtPurchaseDate.Focus();
                return;
            }
            else if (PurchaseDate.Date < DateTime.Now.Date.AddDays(-1))
            {
                MessageBox.Show(Message.MessageType.Error, "Purchase date should be current date or one day back !");
                txtPurchaseDate.Focus();
                return;
            }
            else if (PurchaseDate.Date > DateTime.Now.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Purchase date should be current date or one day back !");
                txtPurchaseDate.Focus();
                return;
            }
            
            // Same rule as the purchase date, with the two range checks in the other order.
            DateTime BillDate = CeaseFireLibrary.GenericConversion.ConvertToDateTime(txtBillDate.Text);

            if (BillDate.Date == DateTime.MinValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Bill Date !");
                txtBillDate.Focus(); 
                return;
            }
            else if (BillDate.Date == DateTime.MaxValue.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Bill Date !");
                txtBillDate.Focus(); 
                return;
            }
            else if (BillDate.Date > DateTime.Now.Date)
            {
                MessageBox.Show(Message.MessageType.Error, "Bill date should be current date or one day back !");
                txtBillDate.Focus();
                return;
            }
            else if (BillDate.Date < DateTime.Now.Date.AddDays(-1))
            {
                MessageBox.Show(Message.MessageType.Error, "Bill date should be current date or one day back !");
                txtBillDate.Focus();
                return;
            }

            String BillNo = txtBillNo.Text.Trim();

            if (String.IsNullOrEmpty(BillNo))
            {
                MessageBox.Show(Message.MessageType.Error, "Please check bill number !");
                txtBillNo.Focus();
                return;
            }

            #endregion

            #region Check Validation before save

            // The PI and supplier keys are read from the hidden labels of the first grid row,
            // since every row shares them.
            Label lblPISummaryID = (Label)grdPO.Rows[0].FindControl("lblPISummaryID");
            Label lblSupplierID = (Label)grdPO.Rows[0].FindControl("lblSupplierID");

            Guid PISummaryID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lblPISummaryID.Text);
            Guid SupplierID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lblSupplierID.Text);
            // The typed purchase supplier name is turned into a code and then into a vendor ID. An
            // empty ID means no vendor matched, and the save stops.
            Guid PurchaseSupplierID = CeaseFireLibrary.PKMaster.GetVendorID(CeaseFireLibrary.Helper.GetCode(txtPurchaseSupplierName.Text));
            if (PurchaseSupplierID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please check Purchase Supplier Name !");
                return;
            }

            if (PISummaryID == Guid.Empty || SupplierID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "There is issue in updating record !");
                return;
            }

            Label lblPIDetailID = null;
            Label lblItemID = null;
            Label lblPIQty = null;
            Label lblPIRate = null;
            TextBox txtBuyQty = null;
            TextBox txtBuyRate = null;
            Guid PIDetailID=Guid.Empty;
            Guid ItemID = Guid.Empty;

            int intPIQty=0;
            decimal dclPIRate=0;
            int BuyQty=0;
            decimal BuyRate=0;

            // First pass: every row is checked before any file or database write, so an input
            // error stops the save with nothing written. The same checks run again inside the
            // transaction below.
            for (int Index = 0; Index < grdPO.Rows.Count; Index++)
            {
                lblPIDetailID = (Label)grdPO.Rows[Index].FindControl("lblPIDetailID");
                lblItemID = (Label)grdPO.Rows[Index].FindControl("lblItemID");
                lblPIQty = (Label)grdPO.Rows[Index].FindControl("lblPIQty");
                lblPIRate = (Label)grdPO.Rows[Index].FindControl("lblPIRate");
                txtBuyQty = (TextBox)grdPO.Rows[Index].FindControl("txtBuyQty");
                txtBuyRate = (TextBox)grdPO.Rows[Index].FindControl("txtBuyRate");


                PIDetailID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lblPIDetailID.Text);
                ItemID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lblItemID.Text);

                if (PIDetailID == Guid.Empty || ItemID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "There is issue in updating record !");
                    return;
                }
                else
                {
                    intPIQty = CeaseFireLibrary.GenericConversion.ConvertToInt32(lblPIQty.Text);
                    dclPIRate = CeaseFireLibrary.GenericConversion.ConvertToDecimal(lblPIRate.Text);
                    BuyQty = CeaseFireLibrary.GenericConversion.ConvertToInt32(txtBuyQty.Text);
                    BuyRate = CeaseFireLibrary.GenericConversion.ConvertToDecimal(txtBuyRate.Text);

                    // Per row, the rule is 0 < buy qty <= PI qty and 0 < buy rate <= PI rate. For
                    // example, with a PI qty of 10 and a PI rate of 5.00, the values 10 and 5.00
                    // pass, 11 fails and 0 fails.
                    if (BuyQty > intPIQty)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Buy qty can not be greater than PI qty !");
                        txtBuyQty.Focus();
                        return;
                    }
                    if (BuyQty <= 0)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Buy qty can not be zero !");
                        txtBuyQty.Focus();
                        return;
                    }

                    if (BuyRate > dclPIRate)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Buy rate can not be greater than PI rate !");
                        txtBuyRate.Focus();
                        return;
                    }

                    if (BuyRate <= 0)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Buy rate can not be zero !");
                        txtBuyRate.Focus();
                        return;
                    }
                }
            }

            #endregion

            #region Attachment

            String filepath = String.Empty;
            // The purchase key is created here, before the upload, because it is used both in the
            // bill file name and as the summary's key in the database.
            Guid POSummaryID = Guid.NewGuid();

            // A bill scan is required; a save without a file stops with a message.
            if (fuBill.HasFile)
            {
                // The extension compare ignores case, so "Bill.JPG" passes and ".gif" is rejected.
                if (System.IO.Path.GetExtension(fuBill.FileName.ToString()).ToLower() == ".jpeg" || System.IO.Path.GetExtension(fuBill.FileName.ToString()).ToLower() == ".jpg" || System.IO.Path.GetExtension(fuBill.FileName.ToString()).ToLower() == ".png")
                {
                
                    // The save folder comes from the BillPath app setting. Without that setting,
                    // the save stops before anything is written.
                    if (System.Configuration.ConfigurationManager.AppSettings["BillPath"] == null)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Bill Path missing in configuration !");
                        fuBill.Focus();
                        return;
                    }

                    string fileName = Path.GetFileName(fuBill.PostedFile.FileName);
                    string strPath = System.Configuration.ConfigurationManager.AppSettings["BillPath"].ToString();
                    // The physical folder is the application root joined with the configured
                    // relative path. It is created on first use.
                    string ActualPath = Server.MapPath("~") + "\\" + strPath;

                    if (!Directory.Exists(ActualPath))
                    {
                        Directory.CreateDirectory(ActualPath);
                    }

                    // The supplier name, bill number and purchase key become part of a single file
                    // name. For example, supplier "A/B", bill "7" and upload "bill.jpg" give
                    // "A_B_7_<POSummaryID>_bill.jpg".
                    String file = ToFileNamePart(txtPurchaseSupplierName.Text.ToString())+"_"+ToFileNamePart(BillNo)+"_"+POSummaryID+"_"+fileName;
                    // The physical path is used to write the file. The app-relative form built
                    // below is the one stored with the purchase.
                    string savepath = ActualPath + "\\" + file;
                    
                    fuBill.SaveAs(savepath);
                    // Stored as a "~/" virtual path, so the link does not depend on where the site
                    // sits on disk.
                    filepath = "~/" + strPath + "/" + file;
                }
                else
                {
                    MessageBox.Show(Message.MessageType.Error, "Ony JPG/JPEG/PNG allowed !");
                    return;
                }
            }
            else
            {
                MessageBox.Show(Message.MessageType.Error, "Please select Bill Scan Copy !");
                return;
            }
            
            #endregion

            #region Save

            // Every write below shares this one transaction. Any exception rolls the whole
            // purchase back.
            System.Data.Common.DbTransaction dbTrans = CeaseFireLibrary.TransactionManager.CreateTransaction();

            try
            {
                // The summary is written first, so the detail rows that reference POSummaryID have
                // a parent in the same transaction.
                CeaseFireLibrary.TransactionManager.FMS_Save_PurchaseOrder_Summary(POSummaryID, PISummaryID, OfficeID, SupplierID, PurchaseSupplierID, BillNo, BillDate, PurchaseDate, filepath, EmployeeID, dbTrans);


                // Second pass over the rows: they are re-read and re-checked, and a failure here
                // throws. The throw rolls back the summary and any detail or stock rows already
                // written in this loop.
                for (Int32 Index = 0; Index < grdPO.Rows.Count; Index++)
                {

                    Guid PODetailID = Guid.NewGuid();

                    lblPIDetailID = (Label)grdPO.Rows[Index].FindControl("lblPIDetailID");
                    lblItemID = (Label)grdPO.Rows[Index].FindControl("lblItemID");
                    lblPIQty = (Label)grdPO.Rows[Index].FindControl("lblPIQty");
                    lblPIRate = (Label)grdPO.Rows[Index].FindControl("lblPIRate");
                    txtBuyQty = (TextBox)grdPO.Rows[Index].FindControl("txtBuyQty");
                    txtBuyRate = (TextBox)grdPO.Rows[Index].FindControl("txtBuyRate");


                    PIDetailID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lblPIDetailID.Text);
                    ItemID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lblItemID.Text);

                    if (PIDetailID == Guid.Empty || ItemID == Guid.Empty)
                    {
                        throw new Exception("There is issue in updating record !");
                    }
                    else
                    {
                        intPIQty = CeaseFireLibrary.GenericConversion.ConvertToInt32(lblPIQty.Text);
                        dclPIRate = CeaseFireLibrary.GenericConversion.ConvertToDecimal(lblPIRate.Text);
                        BuyQty = CeaseFireLibrary.GenericConversion.ConvertToInt32(txtBuyQty.Text);
                        BuyRate = CeaseFireLibrary.GenericConversion.ConvertToDecimal(txtBuyRate.Text);

                        if (BuyQty > intPIQty)
                        {
                            txtBuyQty.Focus();
                            throw new Exception("Buy qty can not be greater than PI qty !");
                        }
                        if (BuyQty <= 0)
                        {
                            txtBuyQty.Focus();
                            throw new Exception("Buy qty can not be zero !");
                        }

                        if (BuyRate > dclPIRate)
                        {
                            txtBuyRate.Focus();
                            throw new Exception("Buy rate can not be greater than PI rate !");
                        }

                        if (BuyRate <= 0)
                        {
                            txtBuyRate.Focus();
                            throw new Exception("Buy rate can not be zero !");
                        } 
                    }

                    // Each detail row gets its own new key. The rate is saved as entered, and an
                    // empty string is passed for the remaining text argument.
                    CeaseFireLibrary.TransactionManager.FMS_Save_PurchaseOrder_Detail(POSummaryID, PODetailID, PIDetailID, ItemID, BuyQty, BuyRate, String.Empty, EmployeeID, dbTrans);

                    // Stock for the office grows by the bought quantity of each item, inside the
                    // same transaction as the detail row.
                    CeaseFireLibrary.TransactionManager.FMS_UpdateStock_PurchaseOrder(OfficeID, ItemID, BuyQty, EmployeeID, dbTrans);
                }

                // The PI is marked complete only after all its rows are saved, so a rollback
                // leaves it pending.
                CeaseFireLibrary.TransactionManager.FMS_Update_PISummary_IsPOCompleted(PISummaryID, EmployeeID, dbTrans);

                // Nothing is committed until every row has passed. The list is refreshed only
                // after the commit.
                dbTrans.Commit();

                MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
                cardInput.Visible = false;
                cardList.Visible = true;
                FillGridView();
                SetCtrlFocus();
            }
            catch (Exception ex)
            {
                // The rollback is guarded on the transaction still having a connection. The
                // connection is cleared once the transaction is finished, so a failure after
                // Commit does not attempt a second rollback.
                if (dbTrans != null && dbTrans.Connection != null)
                {
                    dbTrans.Rollback();
                }

                MessageBox.Show(Message.MessageType.Error, ex.Message);
            }
                    

            #endregion
        }
        catch (Exception ex)
        {
            // Catches failures outside the transaction block, such as the file save or a missing
            // grid control, and returns focus to the bill number.
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtBillNo.Focus();
        }
    }

    /// <summary>
    /// To turn text into a part of a single file name
    /// </summary>
    private static String ToFileNamePart(String text)
    {
        // Each character that the platform forbids in file names becomes '_'. For example, "12:30"
        // gives "12_30" on Windows, where ':' is invalid; the length never changes.
        char[] invalid = Path.GetInvalidFileNameChars();
        return new String(text.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
    }

    /// <summary>
    /// To set grid object control focus
    /// </summary>
    private void SetGridFocus()
    {
        try
        {
            TextBox txtBuyQty;
            TextBox txtBuyQtyNext;
            TextBox txtBuyRate;

            // Builds the Enter-key chain through the grid. Each row runs from buy qty to buy rate,
            // then to the next row's buy qty. The last row's rate leads to the bill number field.
            for (int Index = 0; Index < grdPO.Rows.Count; Index++)
            {
                txtBuyQty = (TextBox)grdPO.Rows[Index].FindControl("txtBuyQty");
                txtBuyRate = (TextBox)grdPO.Rows[Index].FindControl("txtBuyRate");

                CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBuyQty, txtBuyRate);

                // The Index >= 0 test always holds, so this branch is taken for every row except
                // the last.
                if (Index >=0 && Index < grdPO.Rows.Count-1)
                {
                    txtBuyQtyNext = (TextBox)grdPO.Rows[Index+1].FindControl("txtBuyQty");
                    CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBuyRate, txtBuyQtyNext);
                }
                else if (Index == grdPO.Rows.Count - 1)
                {
                    CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtBuyRate, txtBillNo);
                }
            }                        
            
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// To Calculate total amount on button click
    /// </summary>
    protected void btnRate_Click(object sender, EventArgs e)
    {
        try
        {

            TextBox txtBuyQty;
            TextBox txtBuyRate;
            TextBox txtTotalAmt;
            Decimal TotalAmt = 0; Decimal RowTotalAmt = 0;
            Boolean FocusSetCorrect = false;

            // Recomputes each row total as qty times rate and sums them into the page-level total
            // box. For example, rows of 3 at 2.50 and 4 at 2.50 give 7.50 and 10.00, for a total
            // of 17.50.
            for (int Index = 0; Index < grdPO.Rows.Count; Index++)
            {
                txtBuyQty = (TextBox)grdPO.Rows[Index].FindControl("txtBuyQty");
                txtBuyRate = (TextBox)grdPO.Rows[Index].FindControl("txtBuyRate");
                txtTotalAmt = (TextBox)grdPO.Rows[Index].FindControl("txtTotalAmt");

                // The quantity is converted as an integer and the rate as a decimal, so the
                // product is decimal and no rounding to an integer occurs.
                RowTotalAmt = CeaseFireLibrary.GenericConversion.ConvertToDecimal(CeaseFireLibrary.GenericConversion.ConvertToInt32(txtBuyQty.Text) * CeaseFireLibrary.GenericConversion.ConvertToDecimal(txtBuyRate.Text));
                txtTotalAmt.Text = RowTotalAmt.ToString();

                TotalAmt = TotalAmt + RowTotalAmt;

                // The flag makes only the first offending box take focus. Within a row, the
                // quantity is checked before the rate, so a row with both at zero focuses the
                // quantity.
                if (CeaseFireLibrary.GenericConversion.ConvertToInt32(txtBuyQty.Text) <= 0 && !FocusSetCorrect)
                {
                    FocusSetCorrect = true;
                    txtBuyQty.Focus();
                }

                if (CeaseFireLibrary.GenericConversion.ConvertToDecimal(txtBuyRate.Text) <= 0 && !FocusSetCorrect)
                {
                    FocusSetCorrect = true;
                    txtBuyRate.Focus();
                }
            }

            // this.txtTotalAmt is the page's grand total box, distinct from the per-row local of
            // the same name.
            this.txtTotalAmt.Text = TotalAmt.ToString();

            // When no row has a non-positive qty or rate, focus moves on to the bill number.
            if (!FocusSetCorrect)
            {
                txtBillNo.Focus();
            }

            // The grid Enter-key chain is re-applied after the recalculation.
            SetGridFocus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// To Calculate total amount on button click
    /// </summary>
    protected void btnQty_Click(object sender, EventArgs e)
    {
        try
        {
            TextBox txtBuyQty;
            TextBox txtBuyRate;
            TextBox txtTotalAmt;
            Decimal TotalAmt = 0; Decimal RowTotalAmt = 0;
            Boolean FocusSetCorrect = false;

            // Same calculation and focus rule as the rate handler: row totals, a grand total, and
            // focus on the first non-positive qty or rate, else the bill number.
            for (int Index = 0; Index < grdPO.Rows.Count; Index++)
            {
                txtBuyQty = (TextBox)grdPO.Rows[Index].FindControl("txtBuyQty");
                txtBuyRate = (TextBox)grdPO.Rows[Index].FindControl("txtBuyRate");
                txtTotalAmt = (TextBox)grdPO.Rows[Index].FindControl("txtTotalAmt");

                RowTotalAmt = CeaseFireLibrary.GenericConversion.ConvertToDecimal(CeaseFireLibrary.GenericConversion.ConvertToInt32(txtBuyQty.Text) * CeaseFireLibrary.GenericConversion.ConvertToDecimal(txtBuyRate.Text));
                txtTotalAmt.Text = RowTotalAmt.ToString();

                TotalAmt = TotalAmt + RowTotalAmt;

                if (CeaseFireLibrary.GenericConversion.ConvertToInt32(txtBuyQty.Text) <= 0 && !FocusSetCorrect)
                {
                    FocusSetCorrect = true;
                    txtBuyQty.Focus();
                }

                if (CeaseFireLibrary.GenericConversion.ConvertToDecimal(txtBuyRate.Text) <= 0 && !FocusSetCorrect)
                {
                    FocusSetCorrect = true;
                    txtBuyRate.Focus();
                }
            }

            this.txtTotalAmt.Text = TotalAmt.ToString();

            if (!FocusSetCorrect)
            {
                txtBillNo.Focus();
            }

            SetGridFocus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
	
	/// <summary>
    /// To Calculate total amount when buy qty changes
    /// </summary>
    protected void txtBuyQty_TextChanged(object sender, EventArgs e)
    {
        try
        {
            // The row that raised the change is found through the text box's naming container, so
            // focus can return to that row.
            GridViewRow row = ((TextBox)sender).NamingContainer as GridViewRow;

            TextBox txtBuyQty;
            TextBox txtBuyRate;
            TextBox txtTotalAmt;
            Decimal TotalAmt = 0; Decimal RowTotalAmt = 0;

            // All rows are recomputed, not just the changed one, so the grand total stays equal to
            // the sum of the row totals.
            for (int Index = 0; Index < grdPO.Rows.Count; Index++)
            {
                txtBuyQty = (TextBox)grdPO.Rows[Index].FindControl("txtBuyQty");
                txtBuyRate = (TextBox)grdPO.Rows[Index].FindControl("txtBuyRate");
                txtTotalAmt = (TextBox)grdPO.Rows[Index].FindControl("txtTotalAmt");

                RowTotalAmt = CeaseFireLibrary.GenericConversion.ConvertToDecimal(CeaseFireLibrary.GenericConversion.ConvertToInt32(txtBuyQty.Text) * CeaseFireLibrary.GenericConversion.ConvertToDecimal(txtBuyRate.Text));
                txtTotalAmt.Text = RowTotalAmt.ToString();

                TotalAmt = TotalAmt + RowTotalAmt;                
            }

            this.txtTotalAmt.Text = TotalAmt.ToString();
            // Focus moves to the rate box of the row whose quantity changed, which is the next
            // field the user fills in.
            txtBuyRate = (TextBox)grdPO.Rows[row.RowIndex].FindControl("txtBuyRate");
            SetGridFocus();
            txtBuyRate.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion
}
