/*
 * Lets a signed-in user send a request about a module by email and then records it in the
 * FMS_FMSRequest table. On the first load it sets the header and takes the module name from the
 * ModuleName query string. On Send it checks the three fields, then makes two GET calls to a base
 * URL: one for SMTP credentials and one for an employee signature. It fills the Request.html
 * template with the remarks and signature fields, sends the mail, and then saves a row. The mail
 * step has its own catch, so the row is saved whether or not sending succeeded.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CeaseFireLibrary;
using Newtonsoft.Json;


public partial class FMS_Request : System.Web.UI.Page
{
    #region Events

    /// <summary>
    /// Runs on every request, so the session check and the Enter-key wiring happen on postbacks
    /// too; hiding MessageBox first keeps a message from an earlier request from showing again.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // An empty company name in the session means nobody is logged in, so the user is sent
            // to the login page before anything else runs.
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }

            SetCtrlFocus();
            MessageBox.Visible = false;

            if (!this.Page.IsPostBack)
            {
                string menuName = Helper.GetMenuName("FMS MANAGEMENT");
                if (!string.IsNullOrEmpty(menuName))
                {
                    lblheader.Text = menuName;
                }

                // If the query string has no ModuleName, txtModule stays empty and btnSend_Click
                // rejects the request with "Please Enter Module".
                txtModule.Text = Request.QueryString["ModuleName"];
                txtSubject.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.Message);
        }
    }

    /// <summary>
    /// Sets up Enter-key movement in the order subject, then remarks, then the Send button.
    /// </summary>
    private void SetCtrlFocus()
    {
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtSubject, txtRemarks);
        EnterKeyHelper.AddAttributesTxtBoxToHtmlBtn(txtRemarks, htmlSend);
    }

    /// <summary>
    /// Leaves txtModule as it is, so the next request after a send goes to the same module.
    /// </summary>
    private void ClearControl()
    {
        htmlSend.Visible = true;
        txtSubject.Text = string.Empty;
        txtRemarks.Text = string.Empty;
        txtSubject.Focus();
    }
    #endregion

    #region Button Event
    /// <summary>
    /// Checks module, subject and remarks in that order, and stops at the first empty one; only
    /// after all three pass are any network calls made.
    /// </summary>
    protected void btnSend_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(txtModule.Text))
            {
                MessageBox.Show(Message.MessageType.error, "Please Enter Module !");
                txtSubject.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtSubject.Text))
            {
                MessageBox.Show(Message.MessageType.error, "Please Enter Subject !");
                txtSubject.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtRemarks.Text))
            {
                MessageBox.Show(Message.MessageType.error, "Please Enter Remarks !");
                txtRemarks.Focus();
                return;
            }

            #region Get Email Credential from HO API
            CFFMSEmailCredentialAPI_Data credential = null;
            // The FMS_HOAPI environment variable wins whenever it is defined, even if empty,
            // because ?? only falls back to the HOApiBaseURL app setting when the value is null.
            string YourBaseURL = (Environment.GetEnvironmentVariable("FMS_HOAPI") ?? ConfigurationManager.AppSettings["HOApiBaseURL"]) + "/app/api/rest/CCP/Master/FMSEmailCredentialAPI?tocken=YOUR_API_TOKEN";
            var httpWebRequest1 = HttpWebRequest.Create(YourBaseURL);
            httpWebRequest1.Method = "GET";
            httpWebRequest1.ContentType = "application/json";
            // A failed call throws here and is caught by the outer catch, so no mail is sent and
            // no row is saved.
            var httpWebResponse = httpWebRequest1.GetResponse();
            Stream dataStream = httpWebResponse.GetResponseStream();
            // Open the stream using a StreamReader for easy access.
            StreamReader reader = new StreamReader(dataStream);
            // Read the content.
            string responseFromServer = reader.ReadToEnd();
            dataStream.Dispose();
            reader.Dispose();
            // The JSON must carry a Data object with SMTP, Port, UserName and Password; these are
            // used for the Email object and for SendMail.
            credential = JsonConvert.DeserializeObject<CFFMSEmailCredentialAPI_Data>(responseFromServer);
            #endregion

            #region Get Signature from HO API
            CFGetEmployeeSignatureAPI_Data signature = null;
            // Uses the same base-URL rule as the credential call, and asks for the signature of
            // the employee code given in the query string.
            string YourBaseURL2 = (Environment.GetEnvironmentVariable("FMS_HOAPI") ?? ConfigurationManager.AppSettings["HOApiBaseURL"]) + "/app/api/rest/EmployeeList/GetEmployeeSignature?tocken=YOUR_API_TOKEN&EmpCode=E00001";
            var httpWebRequest2 = HttpWebRequest.Create(YourBaseURL2);
            httpWebRequest2.Method = "GET";
            httpWebRequest2.ContentType = "application/json";
            var httpWebResponse2 = httpWebRequest2.GetResponse();
            Stream dataStream2 = httpWebResponse2.GetResponseStream();
            // Open the stream using a StreamReader for easy access.
            StreamReader reader2 = new StreamReader(dataStream2);
            // Read the content.
            string responseFromServer2 = reader2.ReadToEnd();
            dataStream2.Dispose();
            reader2.Dispose();
            // Data is indexed as a list, and only its first entry, Data[0], fills the template.
            signature = JsonConvert.DeserializeObject<CFGetEmployeeSignatureAPI_Data>(responseFromServer2);
            #endregion

            // Errors from here down to the send are shown to the user but do not stop the request
            // from being saved below.
            try
            {
                CeaseFireLibrary.Email objEmail = new CeaseFireLibrary.Email(credential.Data.SMTP, GenericConversion.ConvertToInt32(credential.Data.Port), txtSubject.Text.ToString());
                string subject = txtSubject.Text.ToString();
                string masterData = string.Empty;
                using (StreamReader str = new StreamReader(Server.MapPath("../EMailTemplate/Request.html")))
                {
                    masterData = str.ReadToEnd();
                }

                // The #SUBJECT# token is looked for in the subject the user typed, not in the
                // template.
                subject = subject.Replace("#SUBJECT#", txtSubject.Text.ToString().Trim());

                // The remarks are HTML-encoded because they go into an HTML body; for example
                // "<b>" becomes "&lt;b&gt;". The signature values below go in without encoding.
                masterData = masterData.Replace("#REMARKS#", HttpUtility.HtmlEncode(txtRemarks.Text.Trim()));

                // Calling ToString on a null signature field throws; the inner catch handles it,
                // so no mail is sent but the row is still saved.
                masterData = masterData.Replace("#EmpName#", signature.Data[0].EmpName.ToString().Trim());
                masterData = masterData.Replace("#EmpMobile#", signature.Data[0].EmpMobile.ToString().Trim());
                masterData = masterData.Replace("#EmpEmail#", signature.Data[0].EmpEmail.ToString().Trim());
                masterData = masterData.Replace("#JobTitleCode#", signature.Data[0].JobTitleCode.ToString().Trim());
                masterData = masterData.Replace("#WebSite#", signature.Data[0].WebSite.ToString().Trim());
                masterData = masterData.Replace("#BranchName#", signature.Data[0].BranchName.ToString().Trim());
                masterData = masterData.Replace("#Address1#", signature.Data[0].Address1.ToString().Trim());
                masterData = masterData.Replace("#Address2#", signature.Data[0].Address2.ToString().Trim());
                masterData = masterData.Replace("#Address3#", signature.Data[0].Address3.ToString().Trim());
                masterData = masterData.Replace("#City#", signature.Data[0].City.ToString().Trim());
                masterData = masterData.Replace("#State#", signature.Data[0].State.ToString().Trim());
                masterData = masterData.Replace("#Zip#", signature.Data[0].Zip.ToString().Trim());
                masterData = masterData.Replace("#PhoneNum#", signature.Data[0].PhoneNum.ToString().Trim());
                masterData = masterData.Replace("#BranchEmail#", signature.Data[0].BranchEmail.ToString().Trim());
                // These two fields are not trimmed; a null value passed to string.Replace removes
                // the token.
                masterData = masterData.Replace("#ContactPerson#", signature.Data[0].ContactPerson);
                masterData = masterData.Replace("#DivisionCode#", signature.Data[0].DivisionCode);


                objEmail.MailBody = masterData;
                objEmail.Subject = subject;
                // The recipient comes from the RequestEmailTo app setting, not from the API.
                objEmail.To = ConfigurationManager.AppSettings["RequestEmailTo"].ToString();

                EmailManager.SendMail(objEmail, credential.Data.UserName, credential.Data.Password);

                MessageBox.Show(Message.MessageType.success, "Mail has been sent successfully !");
            }
            catch (Exception ex)
            {
                MessageBox.Show(Message.MessageType.error, ex.Message);
            }

            // Reached after every send attempt, whether it worked or not, so each accepted submit
            // stores one request row with a new Guid key.
            DataRow drNew = TransactionManager.CreateDataRow("FMS_FMSRequest");
            drNew["FMSRequestID"] = Guid.NewGuid();
            drNew["Module"] = txtModule.Text.ToString();
            drNew["Subject"] = txtSubject.Text.ToString();
            drNew["Remarks"] = txtRemarks.Text.ToString();
            drNew["IsUpdated"] = false;

            TransactionManager.Save(drNew, "FMS_FMSRequest");

            ClearControl();
            SetCtrlFocus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.Message);
        }
    }

    /// <summary>
    /// Clears the form and hides the input card, then registers a startup script that closes the
    /// window when the returned page loads; browsers usually allow this only for windows that a
    /// script opened.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            ClearControl();
            cardInput.Visible = false;
            SetCtrlFocus();
            ScriptManager.RegisterStartupScript(this.Page, GetType(), "Key", "<script>window.close();</script>", false);
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.error, ex.Message);
        }
    }
    #endregion

    #region End of Code

    #endregion
}
