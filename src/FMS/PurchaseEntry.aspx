<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_PurchaseEntry" Title="Purchase Entry" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Purchase Entry</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardList" runat="server">
        <asp:GridView ID="grdPI" runat="server" AutoGenerateColumns="true">
            <Columns>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lnkUpdate" runat="server" Text="Open" CommandArgument='<%# Eval("PISummaryID") + "|" + Eval("SupplierID") %>' OnClick="lnkUpdate_Click" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
    <div id="cardInput" runat="server">
        <p>PI Number <asp:TextBox ID="txtPINumber" runat="server" />
            PI Date <asp:TextBox ID="txtPIDate" runat="server" />
            Supplier <asp:TextBox ID="txtSupplierName" runat="server" /></p>
        <asp:GridView ID="grdPO" runat="server" AutoGenerateColumns="true">
            <Columns>
                <asp:TemplateField HeaderText="PI Qty"><ItemTemplate>
                    <asp:Label ID="lblPISummaryID" runat="server" CssClass="hidden" Text='<%# Eval("PISummaryID") %>' />
                    <asp:Label ID="lblSupplierID" runat="server" CssClass="hidden" Text='<%# Eval("SupplierID") %>' />
                    <asp:Label ID="lblPIDetailID" runat="server" CssClass="hidden" Text='<%# Eval("PIDetailID") %>' />
                    <asp:Label ID="lblItemID" runat="server" CssClass="hidden" Text='<%# Eval("ItemID") %>' />
                    <asp:Label ID="lblPIQty" runat="server" Text='<%# Eval("Qty") %>' />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="PI Rate"><ItemTemplate>
                    <asp:Label ID="lblPIRate" runat="server" Text='<%# Eval("Rate") %>' />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Buy Qty"><ItemTemplate>
                    <asp:TextBox ID="txtBuyQty" runat="server" Text='<%# Eval("Qty") %>' AutoPostBack="true" OnTextChanged="txtBuyQty_TextChanged" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Buy Rate"><ItemTemplate>
                    <asp:TextBox ID="txtBuyRate" runat="server" Text='<%# Eval("Rate") %>' onchange="document.getElementById('btnRate').click();" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Amount"><ItemTemplate>
                    <asp:TextBox ID="txtTotalAmt" runat="server" />
                </ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <p>Total Amount <asp:TextBox ID="txtTotalAmt" runat="server" /></p>
        <p>Purchase Supplier <asp:TextBox ID="txtPurchaseSupplierName" runat="server" />
            Purchase Date <asp:TextBox ID="txtPurchaseDate" runat="server" />
            Bill No <asp:TextBox ID="txtBillNo" runat="server" MaxLength="100" />
            Bill Date <asp:TextBox ID="txtBillDate" runat="server" />
            Bill Scan <asp:FileUpload ID="fuBill" runat="server" /></p>
        <input type="button" id="htmlSave" runat="server" value="Save" onclick="document.getElementById('ctl00_MainContent_btnSave').click();" />
        <asp:Button ID="btnSave" runat="server" CssClass="hidden" OnClick="btnSave_Click" />
        <asp:Button ID="btnRate" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnRate_Click" />
        <asp:Button ID="btnQty" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnQty_Click" />
        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        <asp:Button ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" />
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="btnSave" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
