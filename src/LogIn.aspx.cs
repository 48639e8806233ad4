/*
 * Handles the sign-in button by looking up the employee with the trimmed code and the untrimmed
 * password. On a match it copies the row's company, employee and office fields into SessionManager
 * and sends the browser to the home page. A missing row or any exception shows an error in the
 * message box instead.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using CeaseFireLibrary;

/// <summary>Signs an employee in and fills the session the pages read.</summary>
public class LogIn : System.Web.UI.Page
{
    protected Message MessageBox;
    protected TextBox txtEmployeeCode;
    protected TextBox txtPassword;
    protected Button btnLogIn;

    protected void btnLogIn_Click(object sender, EventArgs e)
    {
        try
        {
            DataRow dr = InformationManager.GetLogInEmployee(txtEmployeeCode.Text.Trim(), txtPassword.Text);
            if (dr == null)
            {
                MessageBox.Show(Message.MessageType.Error, "Invalid Employee Code or Password !");
                return;
            }
            SessionManager.CompanyName = dr["CompanyName"].ToString();
            // A non-Guid or null EmployeeID or OfficeID, or a non-bool IsHeadOffice, makes its
            // cast throw, which is caught below and shown as the exception text.
            SessionManager.EmployeeID = (Guid)dr["EmployeeID"];
            SessionManager.EmployeeCode = dr["EmployeeCode"].ToString();
            SessionManager.EmployeeName = dr["EmployeeName"].ToString();
            SessionManager.EmployeeCodeName = dr["EmployeeCodeName"].ToString();
            SessionManager.OfficeID = (Guid)dr["OfficeID"];
            SessionManager.OfficeCodeName = dr["OfficeCodeName"].ToString();
            SessionManager.IsHeadOffice = (bool)dr["IsHeadOffice"];
            // Passing false lets the request finish without an abort exception, which the catch
            // below would otherwise show as an error.
            Response.Redirect("~/Default.aspx", false);
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }
}
