public partial class FMS_PurchaseIndent
{
    protected Message MessageBox;
    protected global::System.Web.UI.WebControls.Label lblheader;
    protected global::System.Web.UI.WebControls.TextBox txtPIDate;
    protected global::System.Web.UI.WebControls.TextBox txtPINumber;
    protected global::System.Web.UI.WebControls.TextBox txtItem;
    protected global::System.Web.UI.WebControls.TextBox txtQuantity;
    protected global::System.Web.UI.WebControls.TextBox txtExpectedDeliveryDate;
    protected global::System.Web.UI.WebControls.TextBox txtBalanceQuantity;
    protected global::System.Web.UI.WebControls.TextBox txtSupplierName;
    protected global::System.Web.UI.WebControls.TextBox txtBrandName;
    protected global::System.Web.UI.WebControls.TextBox txtRate;
    protected global::System.Web.UI.WebControls.TextBox txtRemarks;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlAdd;
    protected global::System.Web.UI.WebControls.GridView grdTransaction;
}
