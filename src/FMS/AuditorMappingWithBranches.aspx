<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_AuditorMappingWithBranches" Title="Auditor-Branch Mapping" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Auditor Mapping With Branches</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Office Name <asp:TextBox ID="txtOfficeName" runat="server" MaxLength="300" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Office" runat="server" TargetControlID="txtOfficeName" /></p>
        <p>Auditor <asp:DropDownList ID="ddlEmployee" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEmployee_SelectedIndexChanged">
                <asp:ListItem Value="SELF" Text="SELF" />
                <asp:ListItem Value="OTHER" Text="OTHER" />
            </asp:DropDownList></p>
        <p>Employee Name <asp:TextBox ID="txtEmployeeName" runat="server" MaxLength="300" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Employee" runat="server" TargetControlID="txtEmployeeName" /></p>
        <div id="trActive" runat="server" visible="false"><asp:CheckBox ID="chkIsActive" runat="server" Text="Active" /></div>
        <input type="button" id="htmlSave" runat="server" value="Save" onclick="document.getElementById('btnSave').click();" />
        <asp:Button ID="btnSave" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnSave_Click" />
        <input type="button" id="htmlUpdate" runat="server" value="Update" onclick="document.getElementById('btnUpdate').click();" />
        <asp:Button ID="btnUpdate" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnUpdate_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </div>
    <div id="cardList" runat="server">
        <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <button id="lnkExport" runat="server" type="button" onserverclick="lnkExport_Click">Export</button>
        <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="true"
            OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated"
            OnRowCommand="grdMasterView_RowCommand" OnRowDeleting="grdMasterView_RowDeleting">
            <Columns>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lnkUpdate" runat="server" Text="Edit" CommandArgument='<%# Eval("MappingID") %>' OnClick="lnkUpdate_Click" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="lnkExport" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
