// Stand-in for the AjaxControlToolkit extenders (no registry serves the toolkit here).
// Plain server controls that keep the properties the markup sets and render nothing.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public abstract class ExtenderControlBase : Control
    {
        public string TargetControlID { get; set; }
        public string BehaviorID { get; set; }
        /// <summary>
        /// Renders nothing, so in this stub no extender behavior reaches the browser, unlike the
        /// toolkit, whose extenders attach client script to their target control.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) { }
    }

    public class ValidatorCalloutExtender : ExtenderControlBase { }

    public class AutoCompleteExtender : ExtenderControlBase
    {
        public string ServiceMethod { get; set; }
        public string ServicePath { get; set; }
        public int MinimumPrefixLength { get; set; }
        public string ContextKey { get; set; }
    }

    public class CalendarExtender : ExtenderControlBase
    {
        public string Format { get; set; }
    }

    public class MaskedEditExtender : ExtenderControlBase
    {
        public string Mask { get; set; }
        public string MaskType { get; set; }
    }

    public class FilteredTextBoxExtender : ExtenderControlBase
    {
        public string FilterType { get; set; }
        public string ValidChars { get; set; }
    }

    public class TextBoxWatermarkExtender : ExtenderControlBase
    {
        public string WatermarkText { get; set; }
    }
}
