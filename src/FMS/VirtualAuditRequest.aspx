<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_VirtualAuditRequest" Title="Virtual Audit Request" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Virtual Audit Request</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Branch <asp:TextBox ID="txtBranchName" runat="server" MaxLength="200" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Office" runat="server" TargetControlID="txtBranchName" /></p>
        <p>Area <asp:TextBox ID="txtAreaName" runat="server" MaxLength="200" /></p>
        <p>Audit Completion Date (dd/MM/yyyy) <asp:TextBox ID="txtAuditCompletionDate" runat="server" MaxLength="10" />
            <ajaxToolkit:CalendarExtender ID="ce_txtAuditCompletionDate" runat="server" TargetControlID="txtAuditCompletionDate" Format="dd/MM/yyyy" /></p>
        <p>Audit Completion Time <asp:TextBox ID="txtAuditCompletionTime" runat="server" MaxLength="50" /></p>
        <p><asp:CheckBox ID="IsImageRequired" runat="server" Text="Image Required" />
            <asp:CheckBox ID="IsVideoRequired" runat="server" Text="Video Required" /></p>
        <p>Remarks <asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" MaxLength="1000" /></p>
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
        <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="true"
            OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated" OnRowCommand="grdMasterView_RowCommand">
            <Columns>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lnkUpdate" runat="server" Text="Edit" CausesValidation="false" CommandArgument='<%# Eval("VirtualAuditRequestID") %>' OnClick="lnkUpdate_Click" />
                </ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="lnkExport" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
