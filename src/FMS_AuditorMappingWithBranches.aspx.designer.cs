public partial class FMS_AuditorMappingWithBranches
{
    protected Message MessageBox;
    protected global::System.Web.UI.WebControls.Label lblheader;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardInput;
    protected global::System.Web.UI.WebControls.TextBox txtOfficeName;
    protected global::System.Web.UI.WebControls.DropDownList ddlEmployee;
    protected global::System.Web.UI.WebControls.TextBox txtEmployeeName;
    protected global::System.Web.UI.WebControls.CheckBox chkIsActive;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl trActive;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlSave;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlUpdate;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardList;
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.HtmlControls.HtmlButton lnkExport;
    protected global::System.Web.UI.WebControls.GridView grdMasterView;
}
