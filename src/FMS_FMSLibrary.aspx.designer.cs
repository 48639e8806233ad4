public partial class FMS_FMSLibrary
{
    protected Message MessageBox;
    protected global::System.Web.UI.WebControls.Label lblheader;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardInput;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardList;
    protected global::System.Web.UI.WebControls.DropDownList ddlDocumentType;
    protected global::System.Web.UI.WebControls.TextBox txtDocumentName;
    protected global::System.Web.UI.WebControls.TextBox txtDocumentDetails;
    protected global::System.Web.UI.WebControls.TextBox txtDate;
    protected global::System.Web.UI.WebControls.FileUpload imgUpload;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlSave;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlUpdate;
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.HtmlControls.HtmlButton lnkExport;
    protected global::System.Web.UI.WebControls.GridView grdMasterView;
}
