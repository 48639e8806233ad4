/*
 * Lets the signed-in user rate one employee against every category of a chosen skill type. Process
 * validates the branch, the employee (a looked-up self employee or a free-text 3PL name) and the
 * skill type, loads that skill type's categories into the grid, and locks most selectors. Save
 * repeats the checks and reads each grid row's answer, rating and remarks into detail rows. It
 * writes one summary row and those details in a single database transaction. Cancel and a
 * successful save clear the grid and unlock the selectors. Changing the employee type swaps the
 * visible name box and rewires Enter-key navigation.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CeaseFireLibrary;
using System.Data;
using System.Data.Common;
using AjaxControlToolkit;

public class FMS_JobSkillRating : System.Web.UI.Page
{
    protected Message MessageBox;
    protected UpdateProgress UpdateProgress3;
    protected Label lblheader;
    protected DropDownList ddlBranchName;
    protected DropDownList ddlEmployeeType;
    protected TextBox txtEmployeeName;
    protected AutoCompleteExtender ace_Employee;
    protected HtmlGenericControl divEmployeeName;
    protected TextBox txt3PLEmployeeName;
    protected HtmlGenericControl div3PLEmployeeName;
    protected DropDownList ddlSkillType;
    protected Button btnProcess;
    protected GridView grdTransaction;
    protected Panel divDetail;
    protected HtmlInputButton htmlSave;
    protected Button btnSave;
    protected Button btnCancel;
    protected HtmlGenericControl divSave;
    protected UpdatePanel uppnlForAll;

    /// <summary>
    /// Runs when the Page is called
    /// </summary>
    /// <param name="sender">The <see cref="object"/> source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // The session check comes before any other work on every request, first loads and
            // postbacks alike.
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // Runs on every load so Enter-key navigation matches the name box visible at the start
            // of the request. ddlEmployeeType_TextChanged calls it again after it changes that
            // visibility.
            SetCtrlFocus();

            // Hidden at the start of each request, so a message only appears on the request that
            // calls Show.
            MessageBox.Visible = false;
            if (!this.Page.IsPostBack)
            {
                #region Get Menu Name
                string menuname = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(menuname))
                {
                    lblheader.Text = menuname;
                }
                #endregion
                
                // On first load the branch list is filled, the save area is hidden and the
                // self-employee name box is the default input.
                BindBranchName();
                divSave.Visible = false;
                divEmployeeName.Visible = true;
                div3PLEmployeeName.Visible = false;

                ddlBranchName.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    #region Helper Methods
    /// <summary>
    /// Sets the Ctrl Focus
    /// </summary>
    private void SetCtrlFocus()
    {
        EnterKeyHelper.AddAttributesddlToddl(ddlBranchName, ddlEmployeeType);        
        // The visible name box decides where Enter on the employee type moves next.
        if (divEmployeeName.Visible)
        {
            EnterKeyHelper.AddAttributesddlistToTxtBox(ddlEmployeeType, txtEmployeeName);
        }
        else
        {
            EnterKeyHelper.AddAttributesddlistToTxtBox(ddlEmployeeType, txt3PLEmployeeName);
        }
        // Both name boxes lead to the skill type, so navigation still works after the visible box
        // changes.
        EnterKeyHelper.AddAttributesTxtBoxToddlist(txtEmployeeName, ddlSkillType);
        EnterKeyHelper.AddAttributesTxtBoxToddlist(txt3PLEmployeeName, ddlSkillType);
        
        EnterKeyHelper.AddAttributesddlToButton(ddlSkillType, btnProcess);
    }

    /// <summary>
    /// Disables or Enables control in Active.
    /// </summary>
    /// <param name="flag">True/False</param>
    private void DisableEnable(bool flag)
    {
        // Locks the branch, employee name, skill type and Process button while a grid is loaded.
        // The employee type list and the 3PL name box are not part of this set.
        ddlBranchName.Enabled = flag;
        txtEmployeeName.Enabled = flag;
        ddlSkillType.Enabled = flag;

        btnProcess.Enabled = flag;
    }

    /// <summary>
    /// Bind Branch Name
    /// </summary>
    private void BindBranchName()
    {
        try
        {
            // Branches come from a lookup keyed by the signed-in employee. Binding the DataSet
            // without a DataMember uses its first table, which must have OfficeID and OfficeName
            // columns.
            DataSet dtSet = InformationManager.GetOfficeFromAuditorMappingWithBranches(SessionManager.EmployeeID);
            ddlBranchName.DataSource = dtSet;
            ddlBranchName.DataValueField = "OfficeID";
            ddlBranchName.DataTextField = "OfficeName";
            ddlBranchName.DataBind();

        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// btnProcess_Click
    /// </summary>
    /// <param name="sender">An object that raises the event.</param>
    /// <param name="e">An event for button Process.</param>
    protected void btnProcess_Click(object sender, EventArgs e)
    {
        try
        {
            // A Guid.Empty branch value stops processing before any lookup.
            if (GenericConversion.ConvertToGUID(ddlBranchName.SelectedValue) == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please check Branch name !");
                ddlBranchName.Focus();
                return;
            }
            Guid cstrEmployeeID = Guid.Empty;
            // For a self employee, the typed text goes through Helper.GetCode and then
            // PKMaster.GetEmployeeID. An empty id means the name did not resolve.
            if (ddlEmployeeType.SelectedValue == "SELF EMPLOYEE")
            {
                cstrEmployeeID = PKMaster.GetEmployeeID(Helper.GetCode(txtEmployeeName.Text));
                if (cstrEmployeeID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please check employee name !");
                    txtEmployeeName.Focus();
                    return;
                }
            }
            // A 3PL employee only needs non-empty text. No lookup is done, so cstrEmployeeID stays
            // Guid.Empty.
            if (ddlEmployeeType.SelectedValue == "3PL EMPLOYEE")
            {
                if (string.IsNullOrEmpty(txt3PLEmployeeName.Text))
                {
                    MessageBox.Show(Message.MessageType.Error, "Please check 3PL Employee name !");
                    txt3PLEmployeeName.Focus();
                    return;
                }
            }
            // Index 0 is rejected along with no selection (-1), so the first list entry never
            // counts as a skill type.
            if (ddlSkillType.SelectedIndex <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "Please check skill type !");
                ddlSkillType.Focus();
                return;
            }
            // Only the skill type drives this query; branch and employee are validated here but
            // not passed. The grid is bound only when the first table has rows.
            DataSet dsSublocationDBMaster = InformationManager.FMS_Get_JobSkillRating(ddlSkillType.SelectedValue);
            if ((dsSublocationDBMaster != null) && (dsSublocationDBMaster.Tables.Count > 0) && (dsSublocationDBMaster.Tables[0].Rows.Count > 0))
            {
                 grdTransaction.DataSource = dsSublocationDBMaster;
                grdTransaction.DataBind();

                divSave.Visible = true;
                // Locking the selectors keeps the saved skill type and employee in line with the
                // categories shown in the grid.
                DisableEnable(false);
            }
            else
            {
                // With no categories found, the grid is emptied, the save area is hidden and the
                // inputs stay editable.
                grdTransaction.DataSource = null;
                grdTransaction.DataBind();

                divSave.Visible = false;
                DisableEnable(true);

            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    /// <summary>
    /// btnCancel_Click
    /// </summary>
    /// <param name="sender">An object that raises the event.</param>
    /// <param name="e">An event for button Cancel.</param>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            // Unlocks the selectors and empties the grid, which also makes a later Save fail its
            // row-count check.
            DisableEnable(true);
            grdTransaction.DataSource = null;
            grdTransaction.DataBind();
            divSave.Visible = false;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// btnSave_Click
    /// </summary>
    /// <param name="sender">An object that raises the event.</param>
    /// <param name="e">An event for button Save.</param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            #region Validations
            // Save repeats every Process check because this postback is a separate request. The
            // employee id must be resolved again, and the unlocked employee type or 3PL name may
            // have changed.
            if (GenericConversion.ConvertToGUID(ddlBranchName.SelectedValue) == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please check Branch name !");
                ddlBranchName.Focus();
                return;
            }
            Guid cstrEmployeeID = Guid.Empty;
            if (ddlEmployeeType.SelectedValue == "SELF EMPLOYEE")
            {
                cstrEmployeeID = PKMaster.GetEmployeeID(Helper.GetCode(txtEmployeeName.Text));
                if (cstrEmployeeID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please check employee name !");
                    txtEmployeeName.Focus();
                    return;
                }
            }
            if (ddlEmployeeType.SelectedValue == "3PL EMPLOYEE")
            {
                if (string.IsNullOrEmpty(txt3PLEmployeeName.Text))
                {
                    MessageBox.Show(Message.MessageType.Error, "Please check 3PL Employee name !");
                    txt3PLEmployeeName.Focus();
                    return;
                }
            }
            if (ddlSkillType.SelectedIndex <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "Please check skill type !");
                ddlSkillType.Focus();
                return;
            }
            // Zero grid rows means Process was not run, returned nothing, or was cancelled.
            if (grdTransaction.Rows.Count <= 0)
            {
                MessageBox.Show(Message.MessageType.Error, "There is no record to rate !");
                return;
            }
            string cstrSkillType = ddlSkillType.SelectedValue;
            #endregion
            #region Save
            // Generated once here and written both as the summary key and as
            // JobSkillRatingSummaryID in every detail row.
            Guid jobSkillRatingSummaryID = Guid.NewGuid();
            DataRow dr = TransactionManager.CreateDataRow("FMS_JobSkillRatingSummary");
            dr["JobSkillRatingSummaryID"] = jobSkillRatingSummaryID;
            dr["OfficeID"] = GenericConversion.ConvertToGUID(ddlBranchName.SelectedValue);
            // EmployeeID is set only for a resolved self employee. For a 3PL employee it keeps
            // whatever CreateDataRow supplies, and TPEmployeeName carries the name.
            if (cstrEmployeeID != Guid.Empty)
            {
                dr["EmployeeID"] = cstrEmployeeID;
            }
            dr["AuditBy"] = SessionManager.EmployeeID;
            // The summary stores only the date part, while each detail's CreatedOn keeps the full
            // time.
            dr["AuditDate"] = DateTime.Now.Date;
            dr["SkillType"] = cstrSkillType;
            dr["EmployeeType"] = ddlEmployeeType.SelectedValue;
            if (ddlEmployeeType.SelectedValue == "3PL EMPLOYEE")
            {
                dr["TPEmployeeName"] = txt3PLEmployeeName.Text;
            }
            
            DataTable dtJobSkillRatingDetail = TransactionManager.CreateDataTable("FMS_JobSkillRatingDetail");
            Label lblCategory, lblCategoryID;
            Guid cstrCategoryID;
            int cintRate;
            DropDownList ddlyes;
            TextBox txtRemarks;
            Rating rtRating;
            // Reads the templated controls of each grid row by ID and builds one detail row per
            // category.
            for (int i = 0; i < grdTransaction.Rows.Count; i++)
            {
                lblCategory = (Label)grdTransaction.Rows[i].FindControl("lblCategory");               
                lblCategoryID = (Label)grdTransaction.Rows[i].FindControl("lblCategoryID");
                
                rtRating = (Rating)grdTransaction.Rows[i].FindControl("rtRating");
                ddlyes = (DropDownList)grdTransaction.Rows[i].FindControl("ddlyes");
                txtRemarks = (TextBox)grdTransaction.Rows[i].FindControl("txtRemarks");

                // An answer of "NO" needs remarks; any other answer needs a rating above zero. The
                // loop stops at the first invalid row before any database work. For example, rows
                // (YES, 3 stars) then (NO, blank remarks) stop on the second row and nothing is
                // saved.
                if (ddlyes.SelectedValue == "NO")
                {
                    if (string.IsNullOrEmpty(txtRemarks.Text))
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please Enter Remarks !");
                        txtRemarks.Focus();
                        return;
                    }
                }
                else
                {
                    if (rtRating.CurrentRating <= 0)
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please Enter Rating !");
                        rtRating.Focus();
                        return;
                    }
                }

                // Each row must carry a category id that converts to a non-empty GUID. Otherwise
                // the category's label text is named in the error.
                cstrCategoryID = GenericConversion.ConvertToGUID(lblCategoryID.Text);
                if (cstrCategoryID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please check category: " + lblCategory.Text + " !");
                    return;
                }

                // The rating is stored whatever the answer, so a "NO" row may be saved with rating
                // 0.
                cintRate = rtRating.CurrentRating;
                                
                DataRow drAdditionalCharge = dtJobSkillRatingDetail.NewRow();
                drAdditionalCharge["JobSkillRatingDetailID"] = Guid.NewGuid(); 
                drAdditionalCharge["JobSkillRatingSummaryID"] = jobSkillRatingSummaryID;
                drAdditionalCharge["CategoryID"] = cstrCategoryID; 
                drAdditionalCharge["Rating"] = cintRate;
                drAdditionalCharge["Yes_No"] = ddlyes.SelectedValue;
                drAdditionalCharge["Remarks"] = txtRemarks.Text;
                drAdditionalCharge["CreatedBy"] = SessionManager.EmployeeID; 
                drAdditionalCharge["CreatedOn"] = DateTime.Now; 
                dtJobSkillRatingDetail.Rows.Add(drAdditionalCharge);
            }

            // The transaction is opened only after all rows pass validation, so invalid input
            // never starts one.
            DbTransaction cdbTransaction = TransactionManager.CreateTransaction();
            #region Transactions
            try
            {
                // The summary is written before the detail rows. Both calls share the transaction,
                // so a failed bulk copy of the details also rolls back the summary.
                if (!TransactionManager.Save(dr, "FMS_JobSkillRatingSummary", cdbTransaction))
                {
                    // The Connection check skips rollback on a transaction that has already
                    // completed, because its Connection is then null.
                    if (cdbTransaction != null && cdbTransaction.Connection != null)
                    {
                        cdbTransaction.Rollback();
                    }
                    MessageBox.Show(Message.MessageType.Error, "Error in saving record !");
                    return;
                }
                if (!TransactionManager.SaveThroughSQLBulkCopy(dtJobSkillRatingDetail, "FMS_JobSkillRatingDetail", cdbTransaction))
                {
                    if (cdbTransaction != null && cdbTransaction.Connection != null)
                    {
                        cdbTransaction.Rollback();
                    }
                    MessageBox.Show(Message.MessageType.Error, "Error in saving record !");
                    return;
                }
                // Commits only after both writes report success. It then resets the page to the
                // unlocked, empty-grid state.
                cdbTransaction.Commit();
                MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
                DisableEnable(true);
                grdTransaction.DataSource = null;
                grdTransaction.DataBind();
                divSave.Visible = false;
            }
            catch (Exception ex)
            {
                // Any exception during the writes rolls back the uncommitted summary and details.
                if (cdbTransaction != null && cdbTransaction.Connection != null)
                {
                    cdbTransaction.Rollback();
                }
                MessageBox.Show(Message.MessageType.Error, ex.Message);
            }
            #endregion
            #endregion           
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }
    /// <summary>
    /// ddlEmployeeType_TextChanged
    /// </summary>
    /// <param name="sender">An object that raises the event.</param>
    /// <param name="e">An event for DropDownList EmployeeType.</param>
    protected void ddlEmployeeType_TextChanged(object sender, EventArgs e)
    {
        try
        {
            // Any value other than "SELF EMPLOYEE" shows the 3PL name box.
            if (ddlEmployeeType.SelectedValue == "SELF EMPLOYEE")
            {
                divEmployeeName.Visible = true;
                div3PLEmployeeName.Visible = false;
                txtEmployeeName.Focus();
            }
            else
            {
                divEmployeeName.Visible = false;
                div3PLEmployeeName.Visible = true;
                txt3PLEmployeeName.Focus();
            }
            // Page_Load wired Enter-key navigation before this handler changed which name box is
            // visible, so it is rewired here.
            SetCtrlFocus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
    #endregion
}
