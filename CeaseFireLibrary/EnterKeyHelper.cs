/*
 * Wires Enter-key navigation between ASP.NET form controls. Each public method chooses which
 * attribute collection of the source control gets the handler. It also chooses whether the target
 * is clicked (buttons and HTML controls) or only focused (text boxes, check boxes and drop-down
 * lists). It then hands both to OnEnter, which writes the onkeydown script. Calls must be made
 * before the page renders, because the attribute is written out with the source control.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace CeaseFireLibrary
{
    /// <summary>Sets an Enter-key handler on a control that moves the focus to, or clicks, the next control.</summary>
    public static class EnterKeyHelper
    {
        /// <summary>
        /// The script acts only on key code 13 (Enter). It finds the target by its rendered
        /// ClientID, and clicks or focuses it only if the page has it. It then returns false so the
        /// browser's default Enter action, such as submitting the form, is cancelled. Assigning the
        /// attribute replaces any onkeydown handler the source already had.
        /// </summary>
        private static void OnEnter(System.Web.UI.AttributeCollection attributes, Control target, bool click)
        {
            attributes["onkeydown"] = "if(event.keyCode==13){var t=document.getElementById('" + target.ClientID + "');if(t){t."
                + (click ? "click" : "focus") + "();}return false;}";
        }

        public static void AddAttributesTxtBoxToTxtBox(TextBox source, TextBox target) { OnEnter(source.Attributes, target, false); }
        public static void AddAttributesTxtBoxToChkBox(TextBox source, CheckBox target) { OnEnter(source.Attributes, target, false); }
        public static void AddAttributesTxtBoxToddlist(TextBox source, DropDownList target) { OnEnter(source.Attributes, target, false); }
        public static void AddAttributesTxtBoxToButton(TextBox source, Button target) { OnEnter(source.Attributes, target, true); }
        public static void AddAttributesTxtBoxToHtmlBtn(TextBox source, HtmlControl target) { OnEnter(source.Attributes, target, true); }
        /// <summary>
        /// The check-box sources write to InputAttributes, so the handler is put on the rendered
        /// input element itself rather than on the wrapper element ASP.NET can render around a
        /// check box.
        /// </summary>
        public static void AddAttributesChkBoxToChkBox(CheckBox source, CheckBox target) { OnEnter(source.InputAttributes, target, false); }
        public static void AddAttributesChkBoxToTxtBox(CheckBox source, TextBox target) { OnEnter(source.InputAttributes, target, false); }
        public static void AddAttributesChkBoxToHtmlButton(CheckBox source, HtmlControl target) { OnEnter(source.InputAttributes, target, true); }
        public static void AddAttributesddlistToTxtBox(DropDownList source, TextBox target) { OnEnter(source.Attributes, target, false); }
        public static void AddAttributesddlistToChkBox(DropDownList source, CheckBox target) { OnEnter(source.Attributes, target, false); }
        public static void AddAttributesddlToddl(DropDownList source, DropDownList target) { OnEnter(source.Attributes, target, false); }
        public static void AddAttributesddlToButton(DropDownList source, Button target) { OnEnter(source.Attributes, target, true); }
        public static void AddAttributesddlToHtmlBtn(DropDownList source, HtmlControl target) { OnEnter(source.Attributes, target, true); }
    }
}
