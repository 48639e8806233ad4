<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_ItemMaster" Title="Items" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Items</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Item Code <asp:TextBox ID="txtItemCode" runat="server" /></p>
        <p>Item Name <asp:TextBox ID="txtItemName" runat="server" /></p>
        <p>Item Group <asp:TextBox ID="txtItemGroup" runat="server" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_ItemGroup" runat="server" TargetControlID="txtItemGroup" />
            <asp:Button ID="btnAddItemGroup" runat="server" Text="Add Item Group" CausesValidation="false" OnClick="btnAddItemGroup_Click" /></p>
        <p>Item Type <asp:DropDownList ID="ddlItemType" runat="server">
            <asp:ListItem Value="CONSUMABLE">CONSUMABLE</asp:ListItem>
            <asp:ListItem Value="ASSET">ASSET</asp:ListItem>
            <asp:ListItem Value="SERVICE">SERVICE</asp:ListItem>
        </asp:DropDownList></p>
        <p>Max Purchase Rate <asp:TextBox ID="txtItemMaxPurchaseRate" runat="server" /></p>
        <p>Minimum Qty <asp:TextBox ID="txtMinimumQty" runat="server" /></p>
        <p>Purchase Locally <asp:CheckBox ID="chkIsAllowPurchaseLocally" runat="server" /></p>
        <p>GST Applicable <asp:CheckBox ID="chkIsGSTApplicable" runat="server" AutoPostBack="true" OnCheckedChanged="chkIsGSTApplicable_CheckedChanged" /></p>
        <div id="rowGST" runat="server">
            <p>GST % <asp:TextBox ID="txtGST" runat="server" /></p>
            <p>HSN Code <asp:TextBox ID="txtHSNCode" runat="server" /></p>
        </div>
        <p>Image <asp:FileUpload ID="imgUpload" runat="server" accept=".jpg,.jpeg,.png" /></p>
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
        <asp:Panel ID="divDetail" runat="server">
            <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="true"
                OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated"
                OnRowCommand="grdMasterView_RowCommand" OnRowDeleting="grdMasterView_RowDeleting">
                <Columns>
                    <asp:TemplateField><ItemTemplate>
                        <asp:LinkButton ID="lnkUpdate" runat="server" Text="Edit" CausesValidation="false" CommandArgument='<%# Eval("ItemID") %>' OnClick="lnkUpdate_Click" />
                        <asp:HyperLink ID="lnkImage" runat="server" Text="Image" Target="_blank" NavigateUrl='<%# Eval("ItemImagePath") %>' Visible='<%# !string.IsNullOrEmpty(Eval("ItemImagePath") as string) %>' />
                    </ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </div>
</ContentTemplate>
<Triggers>
    <asp:PostBackTrigger ControlID="lnkExport" />
    <asp:PostBackTrigger ControlID="btnSave" />
    <asp:PostBackTrigger ControlID="btnUpdate" />
</Triggers>
</asp:UpdatePanel>
</asp:Content>
