public partial class FMS_VirtualAudit
{
    protected Message MessageBox;
    protected global::System.Web.UI.WebControls.Label lblheader;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardInput;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardList;
    protected global::System.Web.UI.WebControls.Label lblBranchName;
    protected global::System.Web.UI.WebControls.Label lblAreaName;
    protected global::System.Web.UI.WebControls.Label lblAuditCompletionDateTime;
    protected global::System.Web.UI.WebControls.Label lblImageRequired;
    protected global::System.Web.UI.WebControls.Label lblVideoRequired;
    protected global::System.Web.UI.WebControls.Label lblRemarks;
    protected global::System.Web.UI.WebControls.Label lblRequestedDateTime;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanImage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanVideo;
    protected global::System.Web.UI.WebControls.FileUpload fuImage;
    protected global::System.Web.UI.WebControls.FileUpload fuVideo;
    protected global::System.Web.UI.WebControls.TextBox txtRemarks;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlSave;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlUpdate;
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.HtmlControls.HtmlButton lnkExport;
    protected global::System.Web.UI.WebControls.GridView grdMasterView;
}
