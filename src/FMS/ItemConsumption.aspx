<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_ItemConsumption" Title="Item Consumption" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Item Consumption</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="divItemConsumption" runat="server">
        <p>Employee <asp:TextBox ID="txtEmployeeName" runat="server" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Employee" runat="server" TargetControlID="txtEmployeeName" />
            Item <asp:TextBox ID="txtItem" runat="server" AutoPostBack="true" OnTextChanged="txtItem_TextChanged" />
            Stock <asp:TextBox ID="txtStockQty" runat="server" />
            Issue Qty <asp:TextBox ID="txtIssueQty" runat="server" />
            Balance <asp:TextBox ID="txtBalanceQty" runat="server" />
            Remarks <asp:TextBox ID="txtRemarks" runat="server" MaxLength="500" /></p>
        <input type="button" id="htmlSave" runat="server" value="Save" onclick="document.getElementById('btnSave').click();" />
        <asp:Button ID="btnSave" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnSave_Click" />
        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        <asp:Button ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" />
    </div>
    <div id="cardList" runat="server">
        <button id="btnAdd" runat="server" type="button" onserverclick="btnAdd_Click">Add</button>
        <asp:GridView ID="grdMasterView" runat="server" AutoGenerateColumns="true">
            <Columns>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
</ContentTemplate>
</asp:UpdatePanel>
</asp:Content>
