public partial class FMS_PendingPI
{
    protected Message MessageBox;
    protected global::System.Web.UI.WebControls.Label lblheader;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPendingPI;
    protected global::System.Web.UI.WebControls.GridView grdTransaction;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPendingDetail;
    protected global::System.Web.UI.WebControls.TextBox txtPINumber;
    protected global::System.Web.UI.WebControls.TextBox txtPIDate;
    protected global::System.Web.UI.WebControls.TextBox txtBranchName;
    protected global::System.Web.UI.WebControls.GridView grdPIDetail;
}
