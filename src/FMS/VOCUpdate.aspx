<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_VOCUpdate" Title="VOC Update" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - VOC Update</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Case No: <asp:Label ID="lblCaseNo" runat="server" /> Type: <asp:Label ID="lblType" runat="server" /> Priority: <asp:Label ID="lblPriority" runat="server" /></p>
        <p>Department: <asp:Label ID="lblDepartment" runat="server" /> Opened by: <asp:Label ID="lblOpenBy" runat="server" /></p>
        <p>Last remarks: <asp:Label ID="lblRemarks" runat="server" /></p>
        <p>Status <asp:DropDownList ID="ddlStatus" runat="server" /></p>
        <p>Assign To <asp:DropDownList ID="ddlAssignTo" runat="server" /></p>
        <p>Remarks <asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" />
            <asp:RequiredFieldValidator ID="rfv_txtRemarks" runat="server" ControlToValidate="txtRemarks" Display="Dynamic" ErrorMessage="Please Enter Remarks !" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce_txtRemarks" runat="server" TargetControlID="rfv_txtRemarks" /></p>
        <input type="button" id="htmlSave" runat="server" value="Save" onclick="document.getElementById('btnSave').click();" />
        <asp:Button ID="btnSave" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
    </div>
    <div id="cardList" runat="server">
        <button id="Button1" runat="server" type="button" onclick="location.href='VoiceOfCustomer.aspx';">Voice of Customer</button>
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" />
        <button id="lnkExport" runat="server" type="button" onserverclick="lnkExport_Click" causesvalidation="false">Export</button>
        <asp:Panel ID="divDetail" runat="server">
            <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="true"
                OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated">
                <Columns>
                    <asp:TemplateField><ItemTemplate>
                        <asp:LinkButton ID="lnkUpdate" runat="server" Text="Update" CausesValidation="false" CommandArgument='<%# Eval("VOCID") %>' OnClick="lnkUpdate_Click" />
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
