public partial class FMS_AssetsManagement
{
    protected Message MessageBox;
    protected global::System.Web.UI.WebControls.Label lblheader;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardInput;
    protected global::System.Web.UI.WebControls.TextBox txtBranchName;
    protected global::System.Web.UI.WebControls.TextBox txtAssetsGroup;
    protected global::System.Web.UI.WebControls.TextBox txtAssetsCode;
    protected global::System.Web.UI.WebControls.TextBox txtAssetsName;
    protected global::System.Web.UI.WebControls.TextBox txtQty;
    protected global::System.Web.UI.WebControls.TextBox txtAssetsMake;
    protected global::System.Web.UI.WebControls.DropDownList ddlAssetsOwner;
    protected global::System.Web.UI.WebControls.DropDownList ddlStatus;
    protected global::System.Web.UI.WebControls.TextBox txtExpectedRepairingCost;
    protected global::System.Web.UI.WebControls.TextBox txtSupplierName;
    protected global::System.Web.UI.WebControls.TextBox txtBillNo;
    protected global::System.Web.UI.WebControls.TextBox txtBillDate;
    protected global::System.Web.UI.WebControls.TextBox txtValue;
    protected global::System.Web.UI.WebControls.TextBox txtRemarks;
    protected global::System.Web.UI.WebControls.FileUpload imgUpload;
    protected global::System.Web.UI.WebControls.DropDownList ddlUnderWarranty;
    protected global::System.Web.UI.WebControls.TextBox txtWarrantyEndDate;
    protected global::System.Web.UI.WebControls.DropDownList ddlUnderMaintenance;
    protected global::System.Web.UI.WebControls.TextBox txtMaintenanceEndDate;
    protected global::System.Web.UI.WebControls.TextBox txtVendorName;
    protected global::System.Web.UI.WebControls.TextBox txtVendorPhone;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl trActive;
    protected global::System.Web.UI.WebControls.CheckBox chkIsActive;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlSave;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton htmlUpdate;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cardList;
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.HtmlControls.HtmlButton lnkExport;
    protected global::System.Web.UI.WebControls.GridView grdMasterView;
}
