<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_RoleWiseTagPermission" Title="Role-wise Tag Permission" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Role-wise Tag Permission</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Role <asp:DropDownList ID="ddlRole" runat="server" /></p>
        <p><asp:CheckBox ID="chkPendingPI" runat="server" Text="Pending PI" />
            <asp:CheckBox ID="chkPendingPO" runat="server" Text="Pending PO" />
            <asp:CheckBox ID="chkVOC" runat="server" Text="Feedback/Suggestion" />
            <asp:CheckBox ID="chkItemMinimumLevel" runat="server" Text="Item Minimum Level" />
            <asp:CheckBox ID="chkFMSAudit" runat="server" Text="FMS Audit" />
            <asp:CheckBox ID="chkSupervisorAudit" runat="server" Text="Supervisor Audit" />
            <asp:CheckBox ID="chkVirtualAudit" runat="server" Text="Virtual Audit" />
            <asp:CheckBox ID="chkSupervisorAuditChart" runat="server" Text="Supervisor Audit Chart" />
            <asp:CheckBox ID="chkJobSkillAuditChart" runat="server" Text="Job Skill Audit Chart" /></p>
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
                    <asp:LinkButton ID="lnkUpdate" runat="server" Text="Edit" CausesValidation="false" CommandArgument='<%# Eval("RoleWiseTagPermissionID") %>' OnClick="lnkUpdate_Click" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="lnkExport" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
