<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_VoiceOfCustomer" Title="Voice of Customer" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Voice of Customer</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Date <asp:TextBox ID="txtDate" runat="server" /></p>
        <p>Department <asp:TextBox ID="txtDepartment" runat="server" MaxLength="200" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Department" runat="server" TargetControlID="txtDepartment" /></p>
        <p>Type <asp:DropDownList ID="ddlType" runat="server">
            <asp:ListItem Value="ISSUE">ISSUE</asp:ListItem>
            <asp:ListItem Value="FEEDBACK">FEEDBACK</asp:ListItem>
            <asp:ListItem Value="SUGGESTION">SUGGESTION</asp:ListItem>
        </asp:DropDownList></p>
        <p>Priority <asp:DropDownList ID="ddlPriority" runat="server">
            <asp:ListItem Value="HIGH">HIGH</asp:ListItem>
            <asp:ListItem Value="MEDIUM">MEDIUM</asp:ListItem>
            <asp:ListItem Value="LOW">LOW</asp:ListItem>
        </asp:DropDownList></p>
        <p>Feedback <asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" /></p>
        <input type="button" id="htmlSave" runat="server" value="Save" onclick="document.getElementById('btnSave').click();" />
        <asp:Button ID="btnSave" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
    </div>
    <div id="cardList" runat="server">
        <button id="btnAdd" runat="server" type="button" onserverclick="btnAdd_Click" causesvalidation="false">Add</button>
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" />
        <button id="lnkExport" runat="server" type="button" onserverclick="lnkExport_Click" causesvalidation="false">Export</button>
        <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="true"
            OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated">
            <Columns>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="lnkExport" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
