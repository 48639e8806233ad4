<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_OfficeRentManagement" Title="Office Rent Management" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Office Rent Management</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Branch Name <asp:TextBox ID="txtBranchName" runat="server" MaxLength="200" AutoPostBack="true" CausesValidation="false" OnTextChanged="txtBranchName_TextChanged" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_Office" runat="server" TargetControlID="txtBranchName" />
            <asp:RequiredFieldValidator ID="rfv_txtBranchName" runat="server" ControlToValidate="txtBranchName" Display="Dynamic" ErrorMessage="Please Enter Branch Name !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtBranchName" runat="server" TargetControlID="rfv_txtBranchName" /></p>
        <p>Parent Office <asp:Label ID="lblParentOffice" runat="server" />,
            Address <asp:Label ID="lblBranchAddress" runat="server" />,
            Branch Type <asp:Label ID="lblBranchType" runat="server" />,
            City <asp:Label ID="lblCity" runat="server" />,
            State ~ Pincode <asp:Label ID="lblState" runat="server" /></p>
        <p>Landlord Name <asp:TextBox ID="txtLandlordName" runat="server" MaxLength="200" />
            <asp:RequiredFieldValidator ID="rfv_txtLandlordName" runat="server" ControlToValidate="txtLandlordName" Display="Dynamic" ErrorMessage="Please Enter Landlord Name !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtLandlordName" runat="server" TargetControlID="rfv_txtLandlordName" />
            <ajaxToolkit:AutoCompleteExtender ID="ace_txtLandlordName" runat="server" TargetControlID="txtLandlordName" /></p>
        <p>Office Area (sq ft) <asp:TextBox ID="txtOfficeArea" runat="server" MaxLength="18" />
            <ajaxToolkit:FilteredTextBoxExtender ID="fte_txtOfficeArea" runat="server" TargetControlID="txtOfficeArea" FilterType="Custom, Numbers" ValidChars="." />
            <asp:RequiredFieldValidator ID="rfv_txtOfficeArea" runat="server" ControlToValidate="txtOfficeArea" Display="Dynamic" ErrorMessage="Please Enter Office Area !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtOfficeArea" runat="server" TargetControlID="rfv_txtOfficeArea" /></p>
        <p>Contract Start Date <asp:TextBox ID="txtContractStartDate" runat="server" MaxLength="10" />
            <ajaxToolkit:CalendarExtender ID="ce_txtContractStartDate" runat="server" TargetControlID="txtContractStartDate" Format="dd/MM/yyyy" />
            <ajaxToolkit:MaskedEditExtender ID="mee_txtContractStartDate" runat="server" TargetControlID="txtContractStartDate" Mask="99/99/9999" MaskType="Date" />
            <asp:RegularExpressionValidator ID="rev_txtContractStartDate" runat="server" ControlToValidate="txtContractStartDate" Display="Dynamic" ValidationExpression="\d{2}/\d{2}/\d{4}" ErrorMessage="Please Check Contract Start Date !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtContractStartDate" runat="server" TargetControlID="rev_txtContractStartDate" />
            <asp:RequiredFieldValidator ID="rfv_txtContractStartDate" runat="server" ControlToValidate="txtContractStartDate" Display="Dynamic" ErrorMessage="Please Enter Contract Start Date !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce2_txtContractStartDate" runat="server" TargetControlID="rfv_txtContractStartDate" /></p>
        <p>Renewal Date <asp:TextBox ID="txtRenewalDate" runat="server" MaxLength="10" />
            <ajaxToolkit:CalendarExtender ID="ce_txtRenewalDate" runat="server" TargetControlID="txtRenewalDate" Format="dd/MM/yyyy" />
            <ajaxToolkit:MaskedEditExtender ID="mee_txtRenewalDate" runat="server" TargetControlID="txtRenewalDate" Mask="99/99/9999" MaskType="Date" />
            <asp:RegularExpressionValidator ID="rev_txtRenewalDate" runat="server" ControlToValidate="txtRenewalDate" Display="Dynamic" ValidationExpression="\d{2}/\d{2}/\d{4}" ErrorMessage="Please Check Renewal Date !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtRenewalDate" runat="server" TargetControlID="rev_txtRenewalDate" />
            <asp:RequiredFieldValidator ID="rfv_txtRenewalDate" runat="server" ControlToValidate="txtRenewalDate" Display="Dynamic" ErrorMessage="Please Enter Renewal Date !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce2_txtRenewalDate" runat="server" TargetControlID="rfv_txtRenewalDate" /></p>
        <p>Rent Amount <asp:TextBox ID="txtRentAmount" runat="server" MaxLength="18" />
            <ajaxToolkit:FilteredTextBoxExtender ID="fte_txtRentAmount" runat="server" TargetControlID="txtRentAmount" FilterType="Custom, Numbers" ValidChars="." />
            <asp:RequiredFieldValidator ID="rfv_txtRentAmount" runat="server" ControlToValidate="txtRentAmount" Display="Dynamic" ErrorMessage="Please Enter Rent Amount !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtRentAmount" runat="server" TargetControlID="rfv_txtRentAmount" /></p>
        <p>Security Deposit <asp:TextBox ID="txtSecurityDeposit" runat="server" MaxLength="18" />
            <ajaxToolkit:FilteredTextBoxExtender ID="fte_txtSecurityDeposit" runat="server" TargetControlID="txtSecurityDeposit" FilterType="Custom, Numbers" ValidChars="." />
            <asp:RequiredFieldValidator ID="rfv_txtSecurityDeposit" runat="server" ControlToValidate="txtSecurityDeposit" Display="Dynamic" ErrorMessage="Please Enter Security Deposit !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtSecurityDeposit" runat="server" TargetControlID="rfv_txtSecurityDeposit" /></p>
        <p>Increase Term (months) <asp:TextBox ID="txtIncreaseTerm" runat="server" MaxLength="4" />
            <ajaxToolkit:FilteredTextBoxExtender ID="fte_txtIncreaseTerm" runat="server" TargetControlID="txtIncreaseTerm" FilterType="Numbers" />
            <asp:RequiredFieldValidator ID="rfv_txtIncreaseTerm" runat="server" ControlToValidate="txtIncreaseTerm" Display="Dynamic" ErrorMessage="Please Enter Increase Term !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtIncreaseTerm" runat="server" TargetControlID="rfv_txtIncreaseTerm" /></p>
        <p>Increase Persentage (%) <asp:TextBox ID="txtIncreasePersentage" runat="server" MaxLength="6" />
            <ajaxToolkit:FilteredTextBoxExtender ID="fte_txtIncreasePersentage" runat="server" TargetControlID="txtIncreasePersentage" FilterType="Custom, Numbers" ValidChars="." />
            <asp:RequiredFieldValidator ID="rfv_txtIncreasePersentage" runat="server" ControlToValidate="txtIncreasePersentage" Display="Dynamic" ErrorMessage="Please Check Increase Persentage (%) !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtIncreasePersentage" runat="server" TargetControlID="rfv_txtIncreasePersentage" /></p>
        <p>Remarks <asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" MaxLength="500" /></p>
        <p>Document (JPG/JPEG/PNG) <asp:FileUpload ID="imgUpload" runat="server" /></p>
        <div id="trActive" runat="server"><asp:CheckBox ID="chkIsActive" runat="server" Text="Active" /></div>
        <input type="button" id="htmlSave" runat="server" value="Save" onclick="document.getElementById('ctl00_MainContent_btnSave').click();" />
        <asp:Button ID="btnSave" runat="server" CssClass="hidden" OnClick="btnSave_Click" />
        <input type="button" id="htmlUpdate" runat="server" value="Update" onclick="document.getElementById('ctl00_MainContent_btnUpdate').click();" />
        <asp:Button ID="btnUpdate" runat="server" CssClass="hidden" OnClick="btnUpdate_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
    </div>
    <div id="cardList" runat="server">
        <button id="btnAdd" runat="server" type="button" onserverclick="btnAdd_Click" causesvalidation="false">Add</button>
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" />
        <button id="lnkExport" runat="server" type="button" onserverclick="lnkExport_Click" causesvalidation="false">Export</button>
        <asp:Panel ID="divDetail" runat="server">
            <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="true"
                OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated" OnRowCommand="grdMasterView_RowCommand">
                <Columns>
                    <asp:TemplateField><ItemTemplate>
                        <asp:LinkButton ID="lnkUpdate" runat="server" Text="Edit" CausesValidation="false" CommandArgument='<%# Eval("RentID") %>' OnClick="lnkUpdate_Click" />
                        <asp:HyperLink ID="lnkDocument" runat="server" Text="Document" Target="_blank" NavigateUrl='<%# Eval("DocumentPath") %>' Visible='<%# Eval("DocumentPath").ToString() != "" %>' />
                    </ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </div>
</ContentTemplate>
<Triggers><asp:PostBackTrigger ControlID="btnSave" /><asp:PostBackTrigger ControlID="btnUpdate" /><asp:PostBackTrigger ControlID="lnkExport" /></Triggers>
</asp:UpdatePanel>
</asp:Content>
