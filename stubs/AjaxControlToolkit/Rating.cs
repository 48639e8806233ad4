// Stand-in for the AjaxControlToolkit Rating control (no registry serves the toolkit here).
// Renders a choice of 1..MaxRating as radio buttons and keeps CurrentRating across postbacks.
using System.Collections.Specialized;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class Rating : Control, IPostBackDataHandler
    {
        public int CurrentRating
        {
            get { return ViewState["CurrentRating"] == null ? 0 : (int)ViewState["CurrentRating"]; }
            set { ViewState["CurrentRating"] = value; }
        }

        public int MaxRating
        {
            get { return ViewState["MaxRating"] == null ? 5 : (int)ViewState["MaxRating"]; }
            set { ViewState["MaxRating"] = value; }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int value;
            if (!int.TryParse(postCollection[postDataKey], out value) || value == CurrentRating) return false;
            CurrentRating = value;
            return true;
        }

        public void RaisePostDataChangedEvent() { }

        /// <summary>
        /// Writes plain radio buttons named by UniqueID, so the choice posts back as a bare number,
        /// unlike the toolkit's Rating, which draws script-driven stars.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<span id=\"" + ClientID + "\">");
            for (int i = 1; i <= MaxRating; i++)
            {
                writer.Write("<label><input type=\"radio\" name=\"" + UniqueID + "\" value=\"" + i + "\""
                    + (i == CurrentRating ? " checked=\"checked\"" : "") + " />" + i + "</label>");
            }
            writer.Write("</span>");
        }
    }
}
