using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>The message box every page shows its results and errors in.</summary>
public class Message : UserControl
{
    public enum MessageType
    {
        Success, Error, Information, Critical, Failure, Confirmation,
        SUCCESS = Success, success = Success, ERROR = Error, error = Error
    }

    protected HtmlGenericControl divMessage;
    protected Literal litMessage;

    /// <summary>Shows the text (HTML) in the style of its type.</summary>
    public void Show(MessageType type, string text)
    {
        Visible = true;
        divMessage.Attributes["class"] = "message " + type.ToString().ToLower();
        litMessage.Text = text;
    }
}
