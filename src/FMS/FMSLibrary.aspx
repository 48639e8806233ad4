<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_FMSLibrary" Title="FMS Library" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - FMS Library</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Document Type <asp:DropDownList ID="ddlDocumentType" runat="server">
            <asp:ListItem Value="0">--Select--</asp:ListItem>
            <asp:ListItem Value="TEXT">TEXT</asp:ListItem>
            <asp:ListItem Value="AUDIO">AUDIO</asp:ListItem>
            <asp:ListItem Value="VIDEO">VIDEO</asp:ListItem>
        </asp:DropDownList></p>
        <p>Document Name <asp:TextBox ID="txtDocumentName" runat="server" MaxLength="200" /></p>
        <p>Document Details <asp:TextBox ID="txtDocumentDetails" runat="server" TextMode="MultiLine" MaxLength="500" /></p>
        <p>Date <asp:TextBox ID="txtDate" runat="server" />
            <ajaxToolkit:CalendarExtender ID="ce_txtDate" runat="server" TargetControlID="txtDate" Format="dd/MM/yyyy" /></p>
        <p>File <asp:FileUpload ID="imgUpload" runat="server" /></p>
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
            OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated"
            OnRowCommand="grdMasterView_RowCommand" OnRowDeleting="grdMasterView_RowDeleting">
            <Columns>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lnkUpdate" runat="server" Text="Edit" CausesValidation="false" CommandArgument='<%# Eval("FMSLibraryID") %>' OnClick="lnkUpdate_Click" />
                    <asp:HyperLink ID="lnkOpen" runat="server" Text="Open" Target="_blank" NavigateUrl='<%# Eval("FilePath") %>' />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
</ContentTemplate>
<Triggers>
    <asp:PostBackTrigger ControlID="lnkExport" />
    <asp:PostBackTrigger ControlID="btnSave" />
    <asp:PostBackTrigger ControlID="btnUpdate" />
</Triggers>
</asp:UpdatePanel>
</asp:Content>
