<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_BillEntry" Title="Bill Entry" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Bill Entry</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Branch Name <asp:TextBox ID="txtBranchName" runat="server" MaxLength="200" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Office" runat="server" TargetControlID="txtBranchName" />
            <asp:RequiredFieldValidator ID="rfv_txtBranchName" runat="server" ControlToValidate="txtBranchName" Display="Dynamic" ErrorMessage="Please Enter Branch Name !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtBranchName" runat="server" TargetControlID="rfv_txtBranchName" /></p>
        <p>Bill Type <asp:TextBox ID="txtBillType" runat="server" MaxLength="200" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_txtBillType" runat="server" TargetControlID="txtBillType" />
            <asp:RequiredFieldValidator ID="rfv_txtBillType" runat="server" ControlToValidate="txtBillType" Display="Dynamic" ErrorMessage="Please Enter Bill Type !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtBillType" runat="server" TargetControlID="rfv_txtBillType" /></p>
        <p>Vendor Name <asp:TextBox ID="txtVendorName" runat="server" MaxLength="200" />
            <asp:RequiredFieldValidator ID="rfv_txtVendorName" runat="server" ControlToValidate="txtVendorName" Display="Dynamic" ErrorMessage="Please Enter Vendor Name !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtVendorName" runat="server" TargetControlID="rfv_txtVendorName" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Vendor" runat="server" TargetControlID="txtVendorName" /></p>
        <p>Bill No <asp:TextBox ID="txtBillNo" runat="server" MaxLength="100" />
            <asp:RequiredFieldValidator ID="rfv_txtBillNo" runat="server" ControlToValidate="txtBillNo" Display="Dynamic" ErrorMessage="Please Enter Bill No !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtBillNo" runat="server" TargetControlID="rfv_txtBillNo" /></p>
        <p>Bill Date <asp:TextBox ID="txtBillDate" runat="server" MaxLength="10" />
            <ajaxToolkit:CalendarExtender ID="ce_txtBillDate" runat="server" TargetControlID="txtBillDate" Format="dd/MM/yyyy" />
            <ajaxToolkit:MaskedEditExtender ID="Msk_txtBillDate" runat="server" TargetControlID="txtBillDate" Mask="99/99/9999" MaskType="Date" />
            <asp:RegularExpressionValidator ID="rev_txtBillDate" runat="server" ControlToValidate="txtBillDate" Display="Dynamic" ValidationExpression="\d{2}/\d{2}/\d{4}" ErrorMessage="Please Enter Date as dd/MM/yyyy !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtBillDate" runat="server" TargetControlID="rev_txtBillDate" />
            <ajaxToolkit:TextBoxWatermarkExtender ID="we_txtBillDate" runat="server" TargetControlID="txtBillDate" WatermarkText="dd/MM/yyyy" /></p>
        <p>Bill Period From <asp:TextBox ID="txtBillPeriodFrom" runat="server" MaxLength="10" />
            <ajaxToolkit:CalendarExtender ID="ce_txtBillPeriodFrom" runat="server" TargetControlID="txtBillPeriodFrom" Format="dd/MM/yyyy" />
            <ajaxToolkit:MaskedEditExtender ID="me_txtBillPeriodFrom" runat="server" TargetControlID="txtBillPeriodFrom" Mask="99/99/9999" MaskType="Date" />
            <asp:RegularExpressionValidator ID="rev_txtBillPeriodFrom" runat="server" ControlToValidate="txtBillPeriodFrom" Display="Dynamic" ValidationExpression="\d{2}/\d{2}/\d{4}" ErrorMessage="Please Enter Date as dd/MM/yyyy !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtBillPeriodFrom" runat="server" TargetControlID="rev_txtBillPeriodFrom" />
            <ajaxToolkit:TextBoxWatermarkExtender ID="we_txtBillPeriodFrom" runat="server" TargetControlID="txtBillPeriodFrom" WatermarkText="dd/MM/yyyy" />
            To <asp:TextBox ID="txtBillPeriodTo" runat="server" MaxLength="10" />
            <ajaxToolkit:CalendarExtender ID="ce_txtBillPeriodTo" runat="server" TargetControlID="txtBillPeriodTo" Format="dd/MM/yyyy" />
            <ajaxToolkit:MaskedEditExtender ID="me_txtBillPeriodTo" runat="server" TargetControlID="txtBillPeriodTo" Mask="99/99/9999" MaskType="Date" />
            <asp:RegularExpressionValidator ID="rev_txtBillPeriodTo" runat="server" ControlToValidate="txtBillPeriodTo" Display="Dynamic" ValidationExpression="\d{2}/\d{2}/\d{4}" ErrorMessage="Please Enter Date as dd/MM/yyyy !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtBillPeriodTo" runat="server" TargetControlID="rev_txtBillPeriodTo" />
            <ajaxToolkit:TextBoxWatermarkExtender ID="we_txtBillPeriodTo" runat="server" TargetControlID="txtBillPeriodTo" WatermarkText="dd/MM/yyyy" /></p>
        <p>Bill Due Date <asp:TextBox ID="txtBillDueDate" runat="server" MaxLength="10" />
            <ajaxToolkit:CalendarExtender ID="ce_txtBillDueDate" runat="server" TargetControlID="txtBillDueDate" Format="dd/MM/yyyy" />
            <ajaxToolkit:MaskedEditExtender ID="me_txtBillDueDate" runat="server" TargetControlID="txtBillDueDate" Mask="99/99/9999" MaskType="Date" />
            <asp:RegularExpressionValidator ID="rev_txtBillDueDate" runat="server" ControlToValidate="txtBillDueDate" Display="Dynamic" ValidationExpression="\d{2}/\d{2}/\d{4}" ErrorMessage="Please Enter Date as dd/MM/yyyy !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtBillDueDate" runat="server" TargetControlID="rev_txtBillDueDate" />
            <ajaxToolkit:TextBoxWatermarkExtender ID="we_txtBillDueDate" runat="server" TargetControlID="txtBillDueDate" WatermarkText="dd/MM/yyyy" /></p>
        <p>Bill Amount <asp:TextBox ID="txtBillAmount" runat="server" MaxLength="18" />
            <asp:RequiredFieldValidator ID="rfv_txtBillAmount" runat="server" ControlToValidate="txtBillAmount" Display="Dynamic" ErrorMessage="Please Enter Bill Amount !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtBillAmount" runat="server" TargetControlID="rfv_txtBillAmount" />
            <ajaxToolkit:FilteredTextBoxExtender ID="fte_txtBillAmount" runat="server" TargetControlID="txtBillAmount" FilterType="Custom, Numbers" ValidChars="." /></p>
        <p>Bill (JPG/JPEG/PNG) <asp:FileUpload ID="fuBill" runat="server" /></p>
        <p>Remarks <asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" MaxLength="500" /></p>
        <input type="button" id="htmlSave" runat="server" value="Save" onclick="document.getElementById('ctl00_MainContent_btnSave').click();" />
        <asp:Button ID="btnSave" runat="server" CssClass="hidden" OnClick="btnSave_Click" />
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
                        <asp:LinkButton ID="lnkUpdate" runat="server" Text="View" CausesValidation="false" CommandArgument='<%# Eval("BillEntryID") %>' OnClick="lnkUpdate_Click" />
                    </ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="Bill"><ItemTemplate>
                        <asp:LinkButton ID="lbtnBillPath" runat="server" Text="Open" CausesValidation="false" CommandArgument='<%# Eval("BillPath") %>' OnClick="lbtnBillPath_Click" />
                    </ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="btnSave" /><asp:PostBackTrigger ControlID="lnkExport" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
