<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_AuditPlanner" Title="Audit Planner" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Audit Planner</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <p>Employee Name <asp:TextBox ID="txtEmployeeName" runat="server" MaxLength="300" />
        <asp:RequiredFieldValidator ID="rfv_txtEmployeeName" runat="server" ControlToValidate="txtEmployeeName" Display="Dynamic" ErrorMessage="Please Enter Employee Name !" />
        <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtEmployeeName" runat="server" TargetControlID="rfv_txtEmployeeName" />
        <ajaxToolkit:AutoCompleteExtender ID="ace_Employee" runat="server" TargetControlID="txtEmployeeName" /></p>
    <p>Branch Name <asp:TextBox ID="txtBranchName" runat="server" MaxLength="300" />
        <asp:RequiredFieldValidator ID="rfv_txtBranchName" runat="server" ControlToValidate="txtBranchName" Display="Dynamic" ErrorMessage="Please Enter Branch Name !" />
        <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtBranchName" runat="server" TargetControlID="rfv_txtBranchName" />
        <ajaxToolkit:AutoCompleteExtender ID="ace_Office" runat="server" TargetControlID="txtBranchName" /></p>
    <p>Visit Start Date <asp:TextBox ID="txtVisitStartDate" runat="server" MaxLength="10" placeholder="dd/MM/yyyy" />
        <ajaxToolkit:CalendarExtender ID="ce_txtVisitStartDate" runat="server" TargetControlID="txtVisitStartDate" Format="dd/MM/yyyy" />
        <ajaxToolkit:MaskedEditExtender ID="Msk_txtVisitStartDate" runat="server" TargetControlID="txtVisitStartDate" Mask="99/99/9999" MaskType="Date" />
        <asp:RegularExpressionValidator ID="rev_txtVisitStartDate" runat="server" ControlToValidate="txtVisitStartDate" Display="Dynamic" ValidationExpression="\d{1,2}/\d{1,2}/\d{4}" ErrorMessage="Please Check Visit Start Date !" />
        <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtVisitStartDate" runat="server" TargetControlID="rev_txtVisitStartDate" />
        <asp:RequiredFieldValidator ID="rfv_txtVisitStartDate" runat="server" ControlToValidate="txtVisitStartDate" Display="Dynamic" ErrorMessage="Please Check Visit Start Date !" />
        <ajaxToolkit:ValidatorCalloutExtender ID="vce1_txtVisitStartDate" runat="server" TargetControlID="rfv_txtVisitStartDate" /></p>
    <p>Visit End Date <asp:TextBox ID="txtVisitEndDate" runat="server" MaxLength="10" placeholder="dd/MM/yyyy" />
        <ajaxToolkit:CalendarExtender ID="ce_txtVisitEndDate" runat="server" TargetControlID="txtVisitEndDate" Format="dd/MM/yyyy" />
        <ajaxToolkit:MaskedEditExtender ID="mee_txtVisitEndDate" runat="server" TargetControlID="txtVisitEndDate" Mask="99/99/9999" MaskType="Date" />
        <asp:RegularExpressionValidator ID="rev_txtVisitEndDate" runat="server" ControlToValidate="txtVisitEndDate" Display="Dynamic" ValidationExpression="\d{1,2}/\d{1,2}/\d{4}" ErrorMessage="Please Check Visit End Date !" />
        <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtVisitEndDate" runat="server" TargetControlID="rev_txtVisitEndDate" />
        <asp:RequiredFieldValidator ID="rfv_txtVisitEndDate" runat="server" ControlToValidate="txtVisitEndDate" Display="Dynamic" ErrorMessage="Please Check Visit End Date !" />
        <ajaxToolkit:ValidatorCalloutExtender ID="vce1_txtVisitEndDate" runat="server" TargetControlID="rfv_txtVisitEndDate" /></p>
    <p>Remarks <asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" Rows="3" /></p>
    <div id="trActive" runat="server" visible="false"><asp:CheckBox ID="chkIsActive" runat="server" Text="Active" /></div>
    <input type="button" id="htmlSave" runat="server" value="Save" onclick="document.getElementById('btnSave').click();" />
    <asp:Button ID="btnSave" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnSave_Click" />
    <input type="button" id="htmlUpdate" runat="server" visible="false" value="Update" onclick="document.getElementById('btnUpdate').click();" />
    <asp:Button ID="btnUpdate" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnUpdate_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
    <hr />
    <asp:TextBox ID="txtSearch" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" />
    <button id="lnkExport" runat="server" type="button" onserverclick="lnkExport_Click" causesvalidation="false">Export</button>
    <asp:Panel ID="divDetail" runat="server">
        <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="true"
            OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated"
            OnRowCommand="grdMasterView_RowCommand" OnRowDeleting="grdMasterView_RowDeleting">
            <Columns>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="EDIT" CausesValidation="false" CommandArgument='<%# Eval("AuditPlannerID") %>' />
                    <asp:LinkButton ID="lnkView" runat="server" Text="View" CommandName="VIEW" CausesValidation="false" CommandArgument='<%# Eval("AuditPlannerID") %>' />
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="DELETE" CausesValidation="false" CommandArgument='<%# Eval("AuditPlannerID") %>' />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </asp:Panel>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="lnkExport" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
