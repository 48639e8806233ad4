<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_SupervisorAudit" Title="Supervisor Audit" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Supervisor Audit</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Branch Name <asp:TextBox ID="txtBranchName" runat="server" ReadOnly="true" /></p>
        <p>Auditor <asp:TextBox ID="txtEmployeeName" runat="server" /></p>
        <p>Audit Date <asp:TextBox ID="txtDate" runat="server" MaxLength="10" /></p>
        <asp:GridView ID="grdTransaction" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Audit Description"><ItemTemplate>
                    <asp:Label ID="lblAudit" runat="server" Text='<%# Eval("Audit Description") %>' />
                    <asp:Label ID="lblAuditID" runat="server" CssClass="hidden" Text='<%# Eval("AuditChecklistMasterID") %>' />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Yes/No"><ItemTemplate>
                    <asp:DropDownList ID="ddlyes" runat="server"><asp:ListItem Value="YES" Text="YES" /><asp:ListItem Value="NO" Text="NO" /></asp:DropDownList>
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Remarks"><ItemTemplate>
                    <asp:TextBox ID="txtRemarks" runat="server" MaxLength="500" /><asp:Label ID="IsRemarksRequired" runat="server" Text='<%# Eval("IsRemarksRequired") %>' />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Image"><ItemTemplate>
                    <asp:FileUpload ID="fuImage" runat="server" /><asp:Label ID="IsImageRequired" runat="server" Text='<%# Eval("IsImageRequired") %>' />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Video"><ItemTemplate>
                    <asp:FileUpload ID="fuVideo" runat="server" /><asp:Label ID="IsVideoRequired" runat="server" Text='<%# Eval("IsVideoRequired") %>' />
                </ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <div id="divSave" runat="server"><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" /></div>
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </div>
    <div id="cardList" runat="server">
        <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="false"
            OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated">
            <Columns>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lnkUpdate" runat="server" Text="Audit" CommandArgument='<%# Eval("SupervisorAuditRequestID") %>' OnClick="lnkUpdate_Click" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="Branch Name" HeaderText="Branch Name" />
                <asp:BoundField DataField="Request Date" HeaderText="Request Date" />
            </Columns>
        </asp:GridView>
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="btnSave" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
