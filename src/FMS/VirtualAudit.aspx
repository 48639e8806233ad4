<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_VirtualAudit" Title="Virtual Audit" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Virtual Audit</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Branch: <asp:Label ID="lblBranchName" runat="server" /></p>
        <p>Area: <asp:Label ID="lblAreaName" runat="server" /></p>
        <p>Complete by: <asp:Label ID="lblAuditCompletionDateTime" runat="server" /></p>
        <p>Image Required: <asp:Label ID="lblImageRequired" runat="server" /> Video Required: <asp:Label ID="lblVideoRequired" runat="server" /></p>
        <p>Request Remarks: <asp:Label ID="lblRemarks" runat="server" /></p>
        <p>Requested: <asp:Label ID="lblRequestedDateTime" runat="server" /></p>
        <p>Image <span id="spanImage" runat="server">*</span> <asp:FileUpload ID="fuImage" runat="server" /></p>
        <p>Video <span id="spanVideo" runat="server">*</span> <asp:FileUpload ID="fuVideo" runat="server" /></p>
        <p>Remarks <asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" MaxLength="1000" /></p>
        <input type="button" id="htmlSave" runat="server" value="Save" onclick="document.getElementById('btnSave').click();" />
        <asp:Button ID="btnSave" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnSave_Click" />
        <input type="button" id="htmlUpdate" runat="server" value="Update" onclick="document.getElementById('ctl00_MainContent_btnUpdate').click();" />
        <asp:Button ID="btnUpdate" runat="server" CssClass="hidden" OnClick="btnUpdate_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
    </div>
    <div id="cardList" runat="server">
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" />
        <button id="lnkExport" runat="server" type="button" onserverclick="lnkExport_Click" causesvalidation="false">Export</button>
        <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="true"
            OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated" OnRowCommand="grdMasterView_RowCommand">
            <Columns>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lnkUpdate" runat="server" Text="Answer" CausesValidation="false" CommandArgument='<%# Eval("VirtualAuditRequestID") %>' OnClick="lnkUpdate_Click" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="lnkExport" /><asp:PostBackTrigger ControlID="btnUpdate" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
