<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_WorkstationAllocation" Title="Workstation Allocation" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Workstation Allocation</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Branch <asp:TextBox ID="txtBranchName" runat="server" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Office" runat="server" TargetControlID="txtBranchName" /></p>
        <p>WS Code <asp:TextBox ID="txtWSCode" runat="server" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_WSCode" runat="server" TargetControlID="txtWSCode" /></p>
        <p>Employee <asp:TextBox ID="txtEmployeeName" runat="server" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Employee" runat="server" TargetControlID="txtEmployeeName" /></p>
        <p>Date <asp:TextBox ID="txtDate" runat="server" /></p>
        <asp:Button ID="btnSave" runat="server" Text="Save" CausesValidation="false" OnClick="btnSave_Click" />
        <input type="button" id="htmlUpdate" runat="server" value="Update" onclick="document.getElementById('btnUpdate').click();" />
        <asp:Button ID="btnUpdate" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnUpdate_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
    </div>
    <div id="cardList" runat="server">
        <button id="btnAdd" runat="server" type="button" onserverclick="btnAdd_Click" causesvalidation="false">Add</button>
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" />
        <button id="lnkExport" runat="server" type="button" onserverclick="lnkExport_Click" causesvalidation="false">Export</button>
        <button id="lnkExportSummary" runat="server" type="button" onserverclick="lnkExportSummary_Click" causesvalidation="false">Summary</button>
        <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="true"
            OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated">
            <Columns>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lnkUpdate" runat="server" Text="Edit" CausesValidation="false" CommandArgument='<%# Eval("WorkstationAllocationID") %>' OnClick="lnkUpdate_Click" />
                </ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="lnkExport" /><asp:PostBackTrigger ControlID="lnkExportSummary" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
