public partial class FMS_AuditChecklistMaster
{
    protected Message MessageBox;
    protected global::System.Web.UI.WebControls.Label lblheader;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardInput;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardList;
    protected global::System.Web.UI.WebControls.DropDownList ddlAuditType;
    protected global::System.Web.UI.WebControls.TextBox txtCategory;
    protected global::System.Web.UI.WebControls.TextBox txtAuditActivityDescription;
    protected global::System.Web.UI.WebControls.TextBox txtActivityRecurrence;
    protected global::System.Web.UI.WebControls.CheckBox chkIsImageRequired;
    protected global::System.Web.UI.WebControls.CheckBox chkIsVideoRequired;
    protected global::System.Web.UI.WebControls.CheckBox chkIsRemarksRequired;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl trActive;
    protected global::System.Web.UI.WebControls.CheckBox chkIsActive;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlSave;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlUpdate;
    protected global::System.Web.UI.WebControls.Button btnUpdate;
    protected global::System.Web.UI.WebControls.Button btnCancel;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnAdd;
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.HtmlControls.HtmlButton lnkExport;
    protected global::System.Web.UI.WebControls.GridView grdMasterView;
}
