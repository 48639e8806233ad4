<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_AuditChecklistMaster" Title="Audit Checklist" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Audit Checklist</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Audit Type <asp:DropDownList ID="ddlAuditType" runat="server">
            <asp:ListItem Value="FMS AUDIT">FMS AUDIT</asp:ListItem>
            <asp:ListItem Value="SUPERVISOR AUDIT">SUPERVISOR AUDIT</asp:ListItem>
            <asp:ListItem Value="VIRTUAL AUDIT">VIRTUAL AUDIT</asp:ListItem>
        </asp:DropDownList></p>
        <p>Category <asp:TextBox ID="txtCategory" runat="server" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Category" runat="server" TargetControlID="txtCategory" /></p>
        <p>Audit Activity Description <asp:TextBox ID="txtAuditActivityDescription" runat="server" TextMode="MultiLine" /></p>
        <p>Activity Recurrence <asp:TextBox ID="txtActivityRecurrence" runat="server" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_ActivityRecurrence" runat="server" TargetControlID="txtActivityRecurrence" /></p>
        <p><asp:CheckBox ID="chkIsImageRequired" runat="server" Text="Image Required" />
            <asp:CheckBox ID="chkIsVideoRequired" runat="server" Text="Video Required" />
            <asp:CheckBox ID="chkIsRemarksRequired" runat="server" Text="Remarks Required" /></p>
        <div id="trActive" runat="server"><asp:CheckBox ID="chkIsActive" runat="server" Text="Active" /></div>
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
        <asp:Panel ID="divDetail" runat="server">
            <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="true"
                OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated"
                OnRowCommand="grdMasterView_RowCommand" OnRowDeleting="grdMasterView_RowDeleting">
                <Columns>
                    <asp:TemplateField><ItemTemplate>
                        <asp:LinkButton ID="lnkUpdate" runat="server" Text="Edit" CausesValidation="false" CommandArgument='<%# Eval("AuditChecklistMasterID") %>' OnClick="lnkUpdate_Click" />
                    </ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="lnkExport" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
