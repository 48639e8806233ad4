<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_PurchaseIndent" Title="Purchase Indent" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Purchase Indent</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <p>PI Date <asp:TextBox ID="txtPIDate" runat="server" />
        PI Number <asp:TextBox ID="txtPINumber" runat="server" />
        <button id="btnItemRequired" runat="server" type="button" onserverclick="btnItemRequired_ServerClick">Item required</button></p>
    <p>Item <asp:TextBox ID="txtItem" runat="server" AutoPostBack="true" OnTextChanged="txtItem_TextChanged" />
        Quantity <asp:TextBox ID="txtQuantity" runat="server" />
        Expected Delivery Date <asp:TextBox ID="txtExpectedDeliveryDate" runat="server" />
        Stock In Hand <asp:TextBox ID="txtBalanceQuantity" runat="server" /></p>
    <p>Supplier <asp:TextBox ID="txtSupplierName" runat="server" MaxLength="200" />
        Brand <asp:TextBox ID="txtBrandName" runat="server" />
        Rate <asp:TextBox ID="txtRate" runat="server" />
        Remarks <asp:TextBox ID="txtRemarks" runat="server" MaxLength="500" /></p>
    <input type="button" id="htmlAdd" runat="server" value="Add" onclick="document.getElementById('btnAdd').click();" />
    <asp:Button ID="btnAdd" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnAdd_Click" />
    <asp:Button ID="btnSaveContinue" runat="server" Text="Save &amp; Continue" OnClick="btnSaveContinue_Click" />
    <asp:Button ID="btnGeneratePI" runat="server" Text="Generate PI" OnClick="btnGeneratePI_Click" />
    <asp:GridView ID="grdTransaction" runat="server" AutoGenerateColumns="true"
        OnRowCommand="grdTransaction_RowCommand" OnRowDeleting="grdTransaction_RowDeleting">
        <Columns>
            <asp:TemplateField><ItemTemplate>
                <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="DELETE" CommandArgument='<%# Eval("PIDetailID") %>' />
            </ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
</ContentTemplate>
</asp:UpdatePanel>
</asp:Content>
