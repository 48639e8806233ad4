public partial class FMS_PurchaseEntry
{
    protected Message MessageBox;
    protected global::System.Web.UI.WebControls.Label lblheader;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardList;
    protected global::System.Web.UI.WebControls.GridView grdPI;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardInput;
    protected global::System.Web.UI.WebControls.TextBox txtPINumber;
    protected global::System.Web.UI.WebControls.TextBox txtPIDate;
    protected global::System.Web.UI.WebControls.TextBox txtSupplierName;
    protected global::System.Web.UI.WebControls.GridView grdPO;
    protected global::System.Web.UI.WebControls.TextBox txtTotalAmt;
    protected global::System.Web.UI.WebControls.TextBox txtPurchaseSupplierName;
    protected global::System.Web.UI.WebControls.TextBox txtPurchaseDate;
    protected global::System.Web.UI.WebControls.TextBox txtBillNo;
    protected global::System.Web.UI.WebControls.TextBox txtBillDate;
    protected global::System.Web.UI.WebControls.FileUpload fuBill;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlSave;
}
