public partial class FMS_RoleWiseTagPermission
{
    protected Message MessageBox;
    protected global::System.Web.UI.WebControls.Label lblheader;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardInput;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardList;
    protected global::System.Web.UI.WebControls.DropDownList ddlRole;
    protected global::System.Web.UI.WebControls.CheckBox chkPendingPI;
    protected global::System.Web.UI.WebControls.CheckBox chkPendingPO;
    protected global::System.Web.UI.WebControls.CheckBox chkVOC;
    protected global::System.Web.UI.WebControls.CheckBox chkItemMinimumLevel;
    protected global::System.Web.UI.WebControls.CheckBox chkFMSAudit;
    protected global::System.Web.UI.WebControls.CheckBox chkSupervisorAudit;
    protected global::System.Web.UI.WebControls.CheckBox chkVirtualAudit;
    protected global::System.Web.UI.WebControls.CheckBox chkSupervisorAuditChart;
    protected global::System.Web.UI.WebControls.CheckBox chkJobSkillAuditChart;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlSave;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlUpdate;
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.HtmlControls.HtmlButton lnkExport;
    protected global::System.Web.UI.WebControls.GridView grdMasterView;
}
