<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_BillRegistration" Title="Bill Registration" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Bill Registration</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Branch Name <asp:TextBox ID="txtBranchName" runat="server" MaxLength="200" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Office" runat="server" TargetControlID="txtBranchName" /></p>
        <p>Bill Type <asp:TextBox ID="txtBillType" runat="server" MaxLength="200" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_txtBillType" runat="server" TargetControlID="txtBillType" /></p>
        <p>Vendor Name <asp:TextBox ID="txtVendorName" runat="server" MaxLength="200" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Vendor" runat="server" TargetControlID="txtVendorName" /></p>
        <p>Consumer A/c No <asp:TextBox ID="txtConsumerAcNo" runat="server" MaxLength="100" /></p>
        <p>Bill Generation Day <asp:TextBox ID="txtBillReceivingDay" runat="server" MaxLength="2" />
            <ajaxToolkit:FilteredTextBoxExtender ID="fte_txtBillReceivingDay" runat="server" TargetControlID="txtBillReceivingDay" FilterType="Numbers" /></p>
        <p>Remind Before Days <asp:TextBox ID="txtBillDueDays" runat="server" MaxLength="3" />
            <ajaxToolkit:FilteredTextBoxExtender ID="fte_txtBillDueDays" runat="server" TargetControlID="txtBillDueDays" FilterType="Numbers" /></p>
        <p>Estimated Amount <asp:TextBox ID="txtEstimatedAmount" runat="server" MaxLength="18" />
            <ajaxToolkit:FilteredTextBoxExtender ID="fte_txtEstimatedAmount" runat="server" TargetControlID="txtEstimatedAmount" FilterType="Custom, Numbers" ValidChars="." /></p>
        <p>Expense Type <asp:DropDownList ID="ddlExpenceType" runat="server">
                <asp:ListItem Value="FIXED">Fixed</asp:ListItem>
                <asp:ListItem Value="VARIABLE">Variable</asp:ListItem>
            </asp:DropDownList></p>
        <p><asp:CheckBox ID="IsGSTApplicable" runat="server" Text="GST Applicable" /></p>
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
                OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated">
                <Columns>
                    <asp:TemplateField><ItemTemplate>
                        <asp:LinkButton ID="lnkUpdate" runat="server" Text="Edit" CausesValidation="false" CommandArgument='<%# Eval("BillRegistrationID") %>' OnClick="lnkUpdate_Click" />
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
