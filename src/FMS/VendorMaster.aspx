<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_VendorMaster" Title="Vendors" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Vendors</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Vendor Type <asp:TextBox ID="txtVendorType" runat="server" MaxLength="200" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_VendorType" runat="server" TargetControlID="txtVendorType" /></p>
        <p>Vendor Code <asp:TextBox ID="txtVendorCode" runat="server" MaxLength="50" /></p>
        <p>Vendor Name <asp:TextBox ID="txtVendorName" runat="server" MaxLength="200" /></p>
        <p>Address <asp:TextBox ID="txtAddress" runat="server" TextMode="MultiLine" MaxLength="500" /></p>
        <p>State <asp:TextBox ID="txtState" runat="server" MaxLength="100" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_State" runat="server" TargetControlID="txtState" /></p>
        <p>City <asp:TextBox ID="txtCity" runat="server" MaxLength="130" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_City" runat="server" TargetControlID="txtCity" /></p>
        <p>Phone <asp:TextBox ID="txtPhone" runat="server" MaxLength="20" /></p>
        <p>GST No <asp:TextBox ID="txtGSTNo" runat="server" MaxLength="15" /></p>
        <div id="trActive" runat="server" visible="false"><asp:CheckBox ID="chkIsActive" runat="server" Text="Active" /></div>
        <input type="button" id="htmlSave" runat="server" value="Save" onclick="document.getElementById('btnSave').click();" />
        <asp:Button ID="btnSave" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnSave_Click" />
        <input type="button" id="htmlUpdate" runat="server" value="Update" onclick="document.getElementById('btnUpdate').click();" />
        <asp:Button ID="btnUpdate" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnUpdate_Click" />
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
                        <asp:LinkButton ID="lnkUpdate" runat="server" Text="Edit" CausesValidation="false" CommandArgument='<%# Eval("VendorID") %>' OnClick="lnkUpdate_Click" />
                    </ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="lnkExport" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
