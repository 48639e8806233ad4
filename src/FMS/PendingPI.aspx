<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_PendingPI" Title="Pending PI" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Pending PI</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="divPendingPI" runat="server">
        <asp:GridView ID="grdTransaction" runat="server" AutoGenerateColumns="true">
            <Columns>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lnkUpdate" runat="server" Text="Open" CommandArgument='<%# Eval("PISummaryID") %>' OnClick="lnkUpdate_Click" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
    <div id="divPendingDetail" runat="server">
        <p>PI Number <asp:TextBox ID="txtPINumber" runat="server" />
            PI Date <asp:TextBox ID="txtPIDate" runat="server" />
            Branch <asp:TextBox ID="txtBranchName" runat="server" /></p>
        <asp:GridView ID="grdPIDetail" runat="server" AutoGenerateColumns="true" OnRowDataBound="grdPIDetail_RowDataBound">
            <Columns>
                <asp:TemplateField HeaderText="Approve"><ItemTemplate>
                    <asp:Label ID="lblItemID" runat="server" CssClass="hidden" Text='<%# Eval("ItemID") %>' />
                    <asp:Label ID="lblPIDetailID" runat="server" CssClass="hidden" Text='<%# Eval("PIDetailID") %>' />
                    <asp:Label ID="lblPISummaryID" runat="server" CssClass="hidden" Text='<%# Eval("PISummaryID") %>' />
                    <asp:CheckBox ID="chkIsApproved" runat="server" AutoPostBack="true" OnCheckedChanged="chkIsApproved_CheckedChanged" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Reject"><ItemTemplate>
                    <asp:CheckBox ID="chkIsReject" runat="server" AutoPostBack="true" OnCheckedChanged="chkIsReject_CheckedChanged" />
                </ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:Button ID="btnUpdatePI" runat="server" Text="Update" OnClick="btnUpdatePI_Click" />
        <asp:Button ID="btnClosePI" runat="server" Text="Close" OnClick="btnClosePI_Click" />
    </div>
</ContentTemplate>
</asp:UpdatePanel>
</asp:Content>
