/*
 * Lists pending PIs and lets an approver decide on each line of one PI. The list is read only when
 * the session's employee code equals the PIApprovalEmpCode app setting; otherwise the grid is
 * bound empty. Picking a row loads that PI's detail lines into view state and switches to the
 * detail panel. There each line can be approved or rejected, and lines sharing an ItemID form a
 * group in which only one box stays checked. The update button checks that every distinct item has
 * a decision, then writes every detail line and the summary in one transaction and returns to the
 * list.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class FMS_PendingPI : System.Web.UI.Page
{
    #region Page Level Variable / Property
    /// <summary>
    /// View state key for the detail lines of the PI that is open. btnUpdatePI_Click reads the
    /// distinct items from this set.
    /// </summary>
    private const String kDataSetDetail = "vsDataSetDetail";
    private DataSet vsDataSetDetail
    {
        get
        {
            if (this.ViewState[kDataSetDetail] != null)
                return this.ViewState[kDataSetDetail] as DataSet;
            else
                return null;
        }
        set
        {
            this.ViewState[kDataSetDetail] = value;
        }
    }
    #endregion

    #region Page Events
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A session without a company name is sent to the login page.
            if (String.IsNullOrEmpty(CeaseFireLibrary.SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }

            MessageBox.Visible = false;

            if (Page.IsPostBack == false)
            {                
                string ScreenName = CeaseFireLibrary.Helper.GetMenuName("FMS MANAGEMENT");
                if (String.IsNullOrEmpty(ScreenName) == false)
                    lblheader.Text = ScreenName;
                
                // The first request shows the pending list with the detail panel hidden.
                FillGridView();

                divPendingPI.Visible = true;
                divPendingDetail.Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion

    #region WorkAreaControlPadEvents
    /// <summary>
    /// Binds the pending list. ds stays null unless the session's employee code matches the
    /// configured approver code. When it stays null, or no rows come back, the grid is bound empty.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            DataSet ds = null;
            string APIEmpCode=string.Empty;


            // The setting is read only when it is present and non-empty; otherwise APIEmpCode
            // keeps its initial value.
            if (System.Configuration.ConfigurationManager.AppSettings["PIApprovalEmpCode"] != null && !string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings["PIApprovalEmpCode"].ToString()))
            {
                APIEmpCode = System.Configuration.ConfigurationManager.AppSettings["PIApprovalEmpCode"].ToString();
            }


            if (CeaseFireLibrary.SessionManager.EmployeeCode == APIEmpCode)
            {
                ds = CeaseFireLibrary.InformationManager.GetPendingPI(CeaseFireLibrary.SessionManager.OfficeID, CeaseFireLibrary.SessionManager.EmployeeID);
            }

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                grdTransaction.DataSource = ds;
                grdTransaction.DataBind();
            }
            else
            {
                grdTransaction.DataSource = null;
                grdTransaction.DataBind();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Loads one PI's lines into view state and fills the PI number, date and office boxes from the
    /// first line. When no lines come back, the grid is emptied and the header boxes keep their
    /// previous text.
    /// </summary>
    private void FillPIGridView(Guid PISummeryID)
    {
        try
        {
            vsDataSetDetail = CeaseFireLibrary.InformationManager.GetPendingPIForApproval(PISummeryID);
            if (vsDataSetDetail != null && vsDataSetDetail.Tables.Count > 0 && vsDataSetDetail.Tables[0].Rows.Count > 0)
            {
                txtPINumber.Text = vsDataSetDetail.Tables[0].Rows[0]["PI Number"].ToString();
                txtPIDate.Text = vsDataSetDetail.Tables[0].Rows[0]["PI Date"].ToString();
                txtBranchName.Text = vsDataSetDetail.Tables[0].Rows[0]["Office Name"].ToString();
                grdPIDetail.DataSource = vsDataSetDetail;
                grdPIDetail.DataBind();
            }
            else
            {
                grdPIDetail.DataSource = null;
                grdPIDetail.DataBind();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion
    
    #region ClosePI btn Events
    /// <summary>
    /// Returns to the list and reads it again, so a PI handled elsewhere drops out.
    /// </summary>
    protected void btnClosePI_Click(object sender, EventArgs e)
    {
        try
        {
            FillGridView();
            divPendingPI.Visible = true;
            divPendingDetail.Visible = false;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    /// <summary>
    /// The clicked link's CommandArgument carries the PI summary key, and the detail panel replaces
    /// the list.
    /// </summary>
    protected void lnkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton btnEdit = sender as LinkButton;
            Guid tempID = CeaseFireLibrary.GenericConversion.ConvertToGUID(btnEdit.CommandArgument);

            FillPIGridView(tempID);
            divPendingPI.Visible = false;
            divPendingDetail.Visible = true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    #endregion

    #region GridView Events
    /// <summary>
    /// Marks item groups while rows are bound by comparing each row's ItemID with the row just
    /// before it. A repeat of the previous item copies its colour and hides its Reject box. A new
    /// item gets AliceBlue. For ItemIDs A, A, B, row 1 matches row 0 and loses its Reject box, and
    /// row 2 turns AliceBlue. Grouping works only when lines of one item are adjacent in the data.
    /// </summary>
    protected void grdPIDetail_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                int rowIndex = e.Row.RowIndex;
                if (rowIndex > 0)
                {
                    // The previous row is the one before it in the grid's table: Mono fills grdPIDetail.Rows only after binding.
                    GridViewRow prevRow = (GridViewRow)e.Row.Parent.Controls[e.Row.Parent.Controls.IndexOf(e.Row) - 1];
                    Label lblItemIDPrev = (Label)prevRow.FindControl("lblItemID");
                    Label lblItemID = (Label)e.Row.FindControl("lblItemID");
                    CheckBox chkIsReject = (CheckBox)e.Row.FindControl("chkIsReject");

                    if (CeaseFireLibrary.GenericConversion.ConvertToGUID(lblItemID.Text) == CeaseFireLibrary.GenericConversion.ConvertToGUID(lblItemIDPrev.Text))
                    {
                        chkIsReject.Visible = false;
                        e.Row.BackColor = prevRow.BackColor;
                    }
                    else
                    {
                        e.Row.BackColor = System.Drawing.Color.AliceBlue;
                    }
                }
                else
                {
                    // The first data row has no predecessor, so it keeps its Reject box and gets
                    // its own fill and border colour.
                    e.Row.BackColor = System.Drawing.ColorTranslator.FromHtml("#FFEFD5");
                    e.Row.BorderColor = System.Drawing.ColorTranslator.FromHtml("#000");
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// Checking or unchecking Approve clears both boxes on every other row with the same ItemID and
    /// clears Reject on its own row, so each item ends with at most one decision. For example, with
    /// rows 0 and 1 both item A, clicking Approve on row 1 clears both boxes on row 0.
    /// </summary>
    protected void chkIsApproved_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            CheckBox chk = (CheckBox)sender;
            GridViewRow _row = (GridViewRow)chk.NamingContainer;
            // The sender's naming container gives the grid row, whose ItemID identifies the group
            // to clear.
            Label lblItemID = (Label)grdPIDetail.Rows[_row.RowIndex].FindControl("lblItemID");


            for (int i = 0; i < grdPIDetail.Rows.Count; i++)
            {

                Label lblItemIDTemp = (Label)grdPIDetail.Rows[i].FindControl("lblItemID");
                CheckBox chkIsApprovedTemp = (CheckBox)grdPIDetail.Rows[i].FindControl("chkIsApproved");
                CheckBox chkIsRejectTemp = (CheckBox)grdPIDetail.Rows[i].FindControl("chkIsReject");

                if (CeaseFireLibrary.GenericConversion.ConvertToGUID(lblItemIDTemp.Text) == CeaseFireLibrary.GenericConversion.ConvertToGUID(lblItemID.Text) && _row.RowIndex != i)
                {
                    chkIsApprovedTemp.Checked = false;
                    chkIsRejectTemp.Checked = false;
                    continue;
                }else if (CeaseFireLibrary.GenericConversion.ConvertToGUID(lblItemIDTemp.Text) == CeaseFireLibrary.GenericConversion.ConvertToGUID(lblItemID.Text))
                {
                    chkIsRejectTemp.Checked = false;
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    /// <summary>
    /// Mirrors the Approve handler: a Reject change clears both boxes on the other rows of the same
    /// item and clears Approve on its own row.
    /// </summary>
    protected void chkIsReject_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            CheckBox chk = (CheckBox)sender;
            GridViewRow _row = (GridViewRow)chk.NamingContainer;
            Label lblItemID = (Label)grdPIDetail.Rows[_row.RowIndex].FindControl("lblItemID");

            for (int i = 0; i < grdPIDetail.Rows.Count; i++)
            {

                Label lblItemIDTemp = (Label)grdPIDetail.Rows[i].FindControl("lblItemID");
                CheckBox chkIsApprovedTemp = (CheckBox)grdPIDetail.Rows[i].FindControl("chkIsApproved");
                CheckBox chkIsRejectTemp = (CheckBox)grdPIDetail.Rows[i].FindControl("chkIsReject");

                if (CeaseFireLibrary.GenericConversion.ConvertToGUID(lblItemIDTemp.Text) == CeaseFireLibrary.GenericConversion.ConvertToGUID(lblItemID.Text) && _row.RowIndex != i)
                {
                    chkIsApprovedTemp.Checked = false;
                    chkIsRejectTemp.Checked = false;
                    continue;
                }else if (CeaseFireLibrary.GenericConversion.ConvertToGUID(lblItemIDTemp.Text) == CeaseFireLibrary.GenericConversion.ConvertToGUID(lblItemID.Text))
                {
                    chkIsApprovedTemp.Checked = false;
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    #endregion

    #region Update Btn Event
    /// <summary>
    /// Validates the decisions and then writes them. dtUpdate holds one row per distinct ItemID and
    /// Item Name, plus an Option column. Each checked grid row sets its item's Option, and Approve
    /// wins when both boxes on one row are checked. Every grid row must carry a detail key, and any
    /// item left without an Option stops the update before anything is written.
    /// </summary>
    protected void btnUpdatePI_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsDataSetDetail == null || vsDataSetDetail.Tables.Count <= 0 || vsDataSetDetail.Tables[0].Rows.Count <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "There is no record to update !");
                return;
            }
            DataTable dtUpdate = new DataView(vsDataSetDetail.Tables[0]).ToTable(true, new string[] { "ItemID", "Item Name" });
            if (dtUpdate == null || dtUpdate.Rows.Count <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "There is no record to update !");
                return;
            }

            dtUpdate.Columns.Add("Option");

            Label lblItemID, lblPIDetailID, lblPISummaryID;
            Guid PIDetailID, PISummarymID, UpdatedBy;
            CheckBox chkIsApproved, chkIsReject;
            for (int i = 0; i < grdPIDetail.Rows.Count; i++)
            {
                lblItemID = (Label)grdPIDetail.Rows[i].FindControl("lblItemID");
                chkIsApproved = (CheckBox)grdPIDetail.Rows[i].FindControl("chkIsApproved");
                chkIsReject = (CheckBox)grdPIDetail.Rows[i].FindControl("chkIsReject");

                lblPIDetailID = (Label)grdPIDetail.Rows[i].FindControl("lblPIDetailID");
                PIDetailID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lblPIDetailID.Text);
                if (PIDetailID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "There is issue in updating record !");
                    return;
                }

                if (chkIsApproved.Checked || chkIsReject.Checked)
                {
                    // The item's row is found by the ItemID text of the grid label.
                    DataRow[] drFound = dtUpdate.Select("ItemID='" + lblItemID.Text + "'");
                    if (drFound != null && drFound[0].ItemArray.Length > 0)
                    {
                        if (chkIsApproved.Checked)
                        {
                            drFound[0]["Option"] = "Approved";
                        }
                        else
                        {
                            drFound[0]["Option"] = "Reject";
                        }
                    }
                }

            }
            dtUpdate.AcceptChanges();

            foreach (DataRow dr in dtUpdate.Rows)
            {
                if (string.IsNullOrEmpty(dr["Option"].ToString()))
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Approved/Reject Item:<b>" + dr["Item Name"].ToString() + "</b> !");
                    return;
                }
            }

            // The summary key is read from the first grid row only, and the same key is used for
            // the whole update.
            lblPISummaryID = (Label)grdPIDetail.Rows[0].FindControl("lblPISummaryID");
            PISummarymID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lblPISummaryID.Text);
            if (PISummarymID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "There is issue in updating record !");
                return;
            }

            UpdatedBy = CeaseFireLibrary.SessionManager.EmployeeID;

            bool isApproved = false;
            bool isPartialApproved = false;
            bool isRejected = false;

            // All detail updates and the summary update share trn, and the commit happens only
            // after the summary is written. Any exception inside leaves the page on the detail
            // panel with the error shown.
            DbTransaction trn = CeaseFireLibrary.TransactionManager.CreateTransaction();
            try
            {
                // Every grid row is written, including rows with neither box checked, which are
                // passed false for both flags.
                for (int i = 0; i < grdPIDetail.Rows.Count; i++)
                {
                    lblPIDetailID = (Label)grdPIDetail.Rows[i].FindControl("lblPIDetailID");
                    chkIsApproved = (CheckBox)grdPIDetail.Rows[i].FindControl("chkIsApproved");
                    chkIsReject = (CheckBox)grdPIDetail.Rows[i].FindControl("chkIsReject");

                    PIDetailID = CeaseFireLibrary.GenericConversion.ConvertToGUID(lblPIDetailID.Text);

                    if (chkIsApproved.Checked)
                    {
                        isApproved = true;
                    }
                    if (chkIsReject.Checked)
                    {
                        isRejected = true;
                    }
                    CeaseFireLibrary.TransactionManager.FMS_Update_PIDetail(PIDetailID, chkIsApproved.Checked, chkIsReject.Checked, string.Empty, UpdatedBy, trn);
                }

                // The summary is marked approved when every item was approved, and partially
                // approved when some items were approved and others rejected. A fully rejected
                // indent carries neither flag.
                if (isApproved && isRejected)
                {
                    isPartialApproved = true;
                    isApproved = false;
                }

                // For example, approvals on two lines and a rejection on a third reach this call
                // with isApproved false and isPartialApproved true.
                CeaseFireLibrary.TransactionManager.FMS_Update_PISummary(PISummarymID, isApproved, isPartialApproved, string.Empty, UpdatedBy, trn);

                trn.Commit();
                MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
                FillGridView();

                divPendingPI.Visible = true;
                divPendingDetail.Visible = false;
            }
            catch (Exception ex)
            {
                // Rollback is attempted only while the transaction still has a connection.
                if (trn != null && trn.Connection != null)
                {
                    trn.Rollback();
                }
                MessageBox.Show(Message.MessageType.Error, ex.Message);
            }
        }
        catch (Exception ex)
        {
            // Failures outside the transaction show the full exception text rather than just its
            // message.
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }
    #endregion
}
