public partial class FMS_BillRegistration
{
    protected Message MessageBox;
    protected global::System.Web.UI.WebControls.Label lblheader;
    protected global::System.Web.UI.WebControls.TextBox txtBranchName;
    protected global::System.Web.UI.WebControls.TextBox txtBillType;
    protected global::System.Web.UI.WebControls.TextBox txtVendorName;
    protected global::System.Web.UI.WebControls.TextBox txtConsumerAcNo;
    protected global::System.Web.UI.WebControls.TextBox txtBillReceivingDay;
    protected global::System.Web.UI.WebControls.TextBox txtBillDueDays;
    protected global::System.Web.UI.WebControls.TextBox txtEstimatedAmount;
    protected global::System.Web.UI.WebControls.DropDownList ddlExpenceType;
    protected global::System.Web.UI.WebControls.CheckBox IsGSTApplicable;
    protected global::System.Web.UI.WebControls.CheckBox chkIsActive;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl trActive;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlSave;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlUpdate;
    protected global::System.Web.UI.WebControls.Button btnUpdate;
    protected global::System.Web.UI.WebControls.Button btnCancel;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardInput;
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnAdd;
    protected global::System.Web.UI.HtmlControls.HtmlButton lnkExport;
    protected global::System.Web.UI.WebControls.GridView grdMasterView;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardList;
}
