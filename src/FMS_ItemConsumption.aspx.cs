/*
 * Records items issued from the logged-in office's stock to an employee and lists the stock issues
 * returned for the current date. The grid is reloaded from the database each time it is filled,
 * using the session's office, employee and head-office flag. Choosing an item fills in the stock
 * in hand. Saving checks the employee, the item, the quantity and the stock again. It then writes
 * the issue record and the stock update inside one transaction, which is committed only if both
 * succeed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class FMS_ItemConsumption : System.Web.UI.Page
{
    private const string kMasterDataSet = "vsMasterDataSet";
    private const string kMasterID = "vsMasterID";

    private Guid vsMasterID
    {
        set { ViewState[kMasterID] = value; }
        get { if (ViewState[kMasterID] != null) return new Guid(ViewState[kMasterID].ToString()); else return Guid.Empty; }
    }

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
            SetCtrlFocus();
            MessageBox.Visible = false;
            if (!this.Page.IsPostBack)
            {
                string menuName = CeaseFireLibrary.Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(menuName))
                {
                    lblheader.Text = menuName;
                }
                // Set once on first load: the ContextKey of ace_Employee is given the session's
                // office code name.
                ace_Employee.ContextKey = CeaseFireLibrary.SessionManager.OfficeCodeName;
                divItemConsumption.Visible = false;
                cardList.Visible = true;
                FillGridView();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Unlike a cached list, this queries the data source on every call, so the grid always
    /// reflects the latest saves.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            vsMasterDataSet = CeaseFireLibrary.InformationManager.FMS_Get_StockIssue_CurrentDate(CeaseFireLibrary.SessionManager.OfficeID, CeaseFireLibrary.SessionManager.EmployeeID, CeaseFireLibrary.SessionManager.IsHeadOffice);
            grdMasterView.DataSource = vsMasterDataSet;
            grdMasterView.DataBind();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    private void SetCtrlFocus()
    {
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtEmployeeName, txtItem);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtItem, txtIssueQty);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtIssueQty, txtRemarks);
        CeaseFireLibrary.EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtRemarks, htmlSave);
    }

    /// <summary>
    /// Leaves txtEmployeeName unchanged, so after a save the same employee can be issued more
    /// items; Add and Reset clear it separately.
    /// </summary>
    private void ClearControl()
    {
        vsMasterID = Guid.Empty;
        txtItem.Text = string.Empty;
        txtIssueQty.Text = string.Empty;
        txtStockQty.Text = string.Empty;
        txtBalanceQty.Text = string.Empty;
        txtRemarks.Text = string.Empty;
        txtItem.Focus();
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            txtEmployeeName.Text = string.Empty;
            ClearControl();
            divItemConsumption.Visible = true;
            cardList.Visible = false;
            txtEmployeeName.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    protected void btnClose_Click(object sender, EventArgs e)
    {
        try
        {
            ClearControl();
            divItemConsumption.Visible = false;
            cardList.Visible = true;
            FillGridView();
            SetCtrlFocus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        try
        {
            ClearControl();
            SetCtrlFocus();
            txtEmployeeName.Text = string.Empty;
            txtEmployeeName.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            Guid EmployeeID = CeaseFireLibrary.PKMaster.GetEmployeeID(CeaseFireLibrary.Helper.GetCode(txtEmployeeName.Text));
            if (EmployeeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Employee Name !");
                txtEmployeeName.Focus();
                return;
            }
            Guid ItemID = CeaseFireLibrary.PKMaster.GetItemID(CeaseFireLibrary.Helper.GetCode(txtItem.Text));
            if (ItemID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Item Name !");
                txtItem.Focus();
                return;
            }
            // Any value that converts to 0 or less is rejected before stock is checked.
            int IssueQty = CeaseFireLibrary.GenericConversion.ConvertToInt32(txtIssueQty.Text);
            if (IssueQty <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Quantity !");
                txtIssueQty.Focus();
                return;
            }
            // Stock is read again at save time instead of using txtStockQty. With 5 in stock,
            // issuing 6 is refused and issuing 5 is allowed.
            int StockQty = CeaseFireLibrary.InformationManager.FMS_Get_StockInHand(CeaseFireLibrary.SessionManager.OfficeID,
                ItemID);
            if (IssueQty > StockQty)
            {
                MessageBox.Show(Message.MessageType.Error, "Issue quantity can not be greater than stock quantity !");
                txtIssueQty.Focus();
                return;
            }

            Guid OfficeID = CeaseFireLibrary.SessionManager.OfficeID;
            Guid LoggedEmployeeID = CeaseFireLibrary.SessionManager.EmployeeID;
            // Both writes below take this transaction, so the issue record and the stock change
            // are committed or rolled back together.
            System.Data.Common.DbTransaction TrHeader = CeaseFireLibrary.TransactionManager.CreateTransaction();
            try
            {
                // A false result from either call rolls back and stops; the user sees a generic
                // message and the form is not cleared.
                if (!CeaseFireLibrary.TransactionManager.FMS_Save_StockIssue(OfficeID, OfficeID, OfficeID, "EMPLOYEE",
                  EmployeeID, System.DateTime.Now, ItemID, IssueQty, txtRemarks.Text.ToUpper(), LoggedEmployeeID, TrHeader))
                {
                    // After a commit or rollback an ADO.NET transaction's Connection is null, so
                    // this check skips rolling back a transaction that is already finished.
                    if (TrHeader != null && TrHeader.Connection != null)
                    {
                        TrHeader.Rollback();
                    }
                    MessageBox.Show(Message.MessageType.Error, "Error in saving record !");
                    return;
                }

                if(!CeaseFireLibrary.TransactionManager.FMS_UpdateStock_StockIssue(OfficeID, ItemID, IssueQty,
                    LoggedEmployeeID, TrHeader))
                {
                    if (TrHeader != null && TrHeader.Connection != null)
                    {
                        TrHeader.Rollback();
                    }
                    MessageBox.Show(Message.MessageType.Error, "Error in saving record !");
                    return;
                }

                TrHeader.Commit();
                MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
                ClearControl();
                SetCtrlFocus();
                txtItem.Focus();
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside the transaction are handled here with a rollback; the
                // outer catch handles only failures before the transaction starts, such as the
                // lookups.
                if (TrHeader != null && TrHeader.Connection != null)
                {
                    TrHeader.Rollback();
                }
                MessageBox.Show(Message.MessageType.Error, ex.Message);
                txtItem.Focus();
                return;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtEmployeeName.Focus();
        }
    }
    /// <summary>
    /// An item that does not resolve clears the text so the box cannot keep an unknown name. A
    /// known item shows its current stock for the session's office as a guide; btnSave_Click checks
    /// the stock again before saving.
    /// </summary>
    protected void txtItem_TextChanged(object sender, EventArgs e)
    {
        try
        {
            Guid ItemID = CeaseFireLibrary.PKMaster.GetItemID(CeaseFireLibrary.Helper.GetCode(txtItem.Text));
            if (ItemID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please check item name: " + txtItem.Text);
                txtItem.Text = string.Empty;
                txtItem.Focus();
                return;
            }
            txtStockQty.Text = CeaseFireLibrary.InformationManager.FMS_Get_StockInHand(CeaseFireLibrary.SessionManager.OfficeID, ItemID).ToString();
            txtIssueQty.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtItem.Focus();
        }
    }
}
