<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_AssetsManagement" Title="Assets" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<script type="text/javascript">
    function OpenNewPopUpWindow(url, width, height, name) {
        window.open(url, name, 'width=' + width + ',height=' + height + ',resizable=yes,scrollbars=yes');
    }
</script>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Assets</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Branch <asp:TextBox ID="txtBranchName" runat="server" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Office" runat="server" TargetControlID="txtBranchName" />
            Group <asp:TextBox ID="txtAssetsGroup" runat="server" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_ItemGroup" runat="server" TargetControlID="txtAssetsGroup" /></p>
        <p>Code <asp:TextBox ID="txtAssetsCode" runat="server" MaxLength="100" /> Name <asp:TextBox ID="txtAssetsName" runat="server" MaxLength="200" />
            Qty <asp:TextBox ID="txtQty" runat="server" /> Make <asp:TextBox ID="txtAssetsMake" runat="server" /></p>
        <p>Owner <asp:DropDownList ID="ddlAssetsOwner" runat="server">
            <asp:ListItem Value="OWN">OWN</asp:ListItem>
            <asp:ListItem Value="LAND LORD">LAND LORD</asp:ListItem>
            <asp:ListItem Value="RENTED">RENTED</asp:ListItem>
        </asp:DropDownList>
            Status <asp:DropDownList ID="ddlStatus" runat="server">
            <asp:ListItem Value="WORKING">WORKING</asp:ListItem>
            <asp:ListItem Value="NOT WORKING">NOT WORKING</asp:ListItem>
            <asp:ListItem Value="UNDER REPAIR">UNDER REPAIR</asp:ListItem>
        </asp:DropDownList>
            Expected Repairing Cost <asp:TextBox ID="txtExpectedRepairingCost" runat="server" /></p>
        <p>Supplier <asp:TextBox ID="txtSupplierName" runat="server" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Supplier" runat="server" TargetControlID="txtSupplierName" />
            Bill No <asp:TextBox ID="txtBillNo" runat="server" /> Bill Date <asp:TextBox ID="txtBillDate" runat="server" />
            <ajaxToolkit:CalendarExtender ID="ce_txtBillDate" runat="server" TargetControlID="txtBillDate" Format="dd/MM/yyyy" />
            Value <asp:TextBox ID="txtValue" runat="server" /></p>
        <p>Remarks <asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" /> Image <asp:FileUpload ID="imgUpload" runat="server" /></p>
        <p>Under Warranty <asp:DropDownList ID="ddlUnderWarranty" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlUnderWarranty_SelectedIndexChanged">
            <asp:ListItem Value="NO">NO</asp:ListItem>
            <asp:ListItem Value="YES">YES</asp:ListItem>
        </asp:DropDownList>
            Warranty End Date <asp:TextBox ID="txtWarrantyEndDate" runat="server" />
            <ajaxToolkit:CalendarExtender ID="ce_txtWarrantyEndDate" runat="server" TargetControlID="txtWarrantyEndDate" Format="dd/MM/yyyy" /></p>
        <p>Under Maintenance <asp:DropDownList ID="ddlUnderMaintenance" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlUnderMaintenance_SelectedIndexChanged">
            <asp:ListItem Value="NO">NO</asp:ListItem>
            <asp:ListItem Value="YES">YES</asp:ListItem>
        </asp:DropDownList>
            Maintenance End Date <asp:TextBox ID="txtMaintenanceEndDate" runat="server" />
            <ajaxToolkit:CalendarExtender ID="ce_txtMaintenanceEndDate" runat="server" TargetControlID="txtMaintenanceEndDate" Format="dd/MM/yyyy" /></p>
        <p>Vendor <asp:TextBox ID="txtVendorName" runat="server" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Vendor" runat="server" TargetControlID="txtVendorName" />
            Vendor Phone <asp:TextBox ID="txtVendorPhone" runat="server" /></p>
        <div id="trActive" runat="server"><asp:CheckBox ID="chkIsActive" runat="server" Text="Active" /></div>
        <input type="button" id="htmlSave" runat="server" value="Save" onclick="document.getElementById('ctl00_MainContent_btnSave').click();" />
        <asp:Button ID="btnSave" runat="server" CssClass="hidden" OnClick="btnSave_Click" />
        <input type="button" id="htmlUpdate" runat="server" value="Update" onclick="document.getElementById('ctl00_MainContent_btnUpdate').click();" />
        <asp:Button ID="btnUpdate" runat="server" CssClass="hidden" OnClick="btnUpdate_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
    </div>
    <div id="cardList" runat="server">
        <button id="btnAdd" runat="server" type="button" onserverclick="btnAdd_Click" causesvalidation="false">Add</button>
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" />
        <button id="lnkExport" runat="server" type="button" onserverclick="lnkExport_Click" causesvalidation="false">Export</button>
        <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="true"
            OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated" OnRowCommand="grdMasterView_RowCommand">
            <Columns>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lnkUpdate" runat="server" Text="Edit" CausesValidation="false" CommandArgument='<%# Eval("AssetsID") %>' OnClick="lnkUpdate_Click" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lbtnOpenfile" runat="server" Text="Image" CausesValidation="false" CommandArgument='<%# Eval("AssetsImagePath") %>' OnClick="lbtnOpenfile_Click" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="lnkExport" /><asp:PostBackTrigger ControlID="btnSave" /><asp:PostBackTrigger ControlID="btnUpdate" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
