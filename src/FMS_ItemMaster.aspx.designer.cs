public partial class FMS_ItemMaster
{
    protected Message MessageBox;
    protected global::System.Web.UI.WebControls.Label lblheader;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardInput;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardList;
    protected global::System.Web.UI.WebControls.TextBox txtItemCode;
    protected global::System.Web.UI.WebControls.TextBox txtItemName;
    protected global::System.Web.UI.WebControls.TextBox txtItemGroup;
    protected global::System.Web.UI.WebControls.DropDownList ddlItemType;
    protected global::System.Web.UI.WebControls.TextBox txtItemMaxPurchaseRate;
    protected global::System.Web.UI.WebControls.TextBox txtMinimumQty;
    protected global::System.Web.UI.WebControls.CheckBox chkIsAllowPurchaseLocally;
    protected global::System.Web.UI.WebControls.CheckBox chkIsGSTApplicable;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl rowGST;
    protected global::System.Web.UI.WebControls.TextBox txtGST;
    protected global::System.Web.UI.WebControls.TextBox txtHSNCode;
    protected global::System.Web.UI.WebControls.FileUpload imgUpload;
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
