public partial class FMS_ItemConsumption
{
    protected Message MessageBox;
    protected global::System.Web.UI.WebControls.Label lblheader;
    protected global::AjaxControlToolkit.AutoCompleteExtender ace_Employee;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divItemConsumption;
    protected global::System.Web.UI.WebControls.TextBox txtEmployeeName;
    protected global::System.Web.UI.WebControls.TextBox txtItem;
    protected global::System.Web.UI.WebControls.TextBox txtStockQty;
    protected global::System.Web.UI.WebControls.TextBox txtIssueQty;
    protected global::System.Web.UI.WebControls.TextBox txtBalanceQty;
    protected global::System.Web.UI.WebControls.TextBox txtRemarks;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlSave;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardList;
    protected global::System.Web.UI.WebControls.GridView grdMasterView;
}
