<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_JobSkillRating" Title="Job Skill Rating" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:UpdateProgress ID="UpdateProgress3" runat="server" AssociatedUpdatePanelID="uppnlForAll"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="uppnlForAll" runat="server">
<ContentTemplate>
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Job Skill Rating</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <p>Branch <asp:DropDownList ID="ddlBranchName" runat="server" /></p>
    <p>Employee Type <asp:DropDownList ID="ddlEmployeeType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEmployeeType_TextChanged">
        <asp:ListItem Value="SELF EMPLOYEE">Self Employee</asp:ListItem>
        <asp:ListItem Value="3PL EMPLOYEE">3PL Employee</asp:ListItem></asp:DropDownList></p>
    <div id="divEmployeeName" runat="server">Employee <asp:TextBox ID="txtEmployeeName" runat="server" MaxLength="200" />
        <ajaxToolkit:AutoCompleteExtender ID="ace_Employee" runat="server" TargetControlID="txtEmployeeName" /></div>
    <div id="div3PLEmployeeName" runat="server">3PL Employee <asp:TextBox ID="txt3PLEmployeeName" runat="server" MaxLength="200" /></div>
    <p>Skill Type <asp:DropDownList ID="ddlSkillType" runat="server">
        <asp:ListItem Value="">--Select--</asp:ListItem>
        <asp:ListItem Value="TECHNICAL">Technical</asp:ListItem>
        <asp:ListItem Value="BEHAVIOURAL">Behavioural</asp:ListItem></asp:DropDownList>
        <asp:Button ID="btnProcess" runat="server" Text="Process" OnClick="btnProcess_Click" /></p>
    <asp:Panel ID="divDetail" runat="server">
        <asp:GridView ID="grdTransaction" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:TemplateField HeaderText="SL#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Category"><ItemTemplate>
                    <asp:Label ID="lblCategory" runat="server" Text='<%# Eval("Category") %>' />
                    <asp:Label ID="lblCategoryID" runat="server" CssClass="hidden" Text='<%# Eval("CategoryID") %>' />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Yes/No"><ItemTemplate>
                    <asp:DropDownList ID="ddlyes" runat="server"><asp:ListItem>YES</asp:ListItem><asp:ListItem>NO</asp:ListItem></asp:DropDownList>
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Rating"><ItemTemplate><ajaxToolkit:Rating ID="rtRating" runat="server" MaxRating="5" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Remarks"><ItemTemplate><asp:TextBox ID="txtRemarks" runat="server" MaxLength="1000" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <div id="divSave" runat="server">
        <input type="button" id="htmlSave" runat="server" value="Save" onclick="document.getElementById('btnSave').click();" />
        <asp:Button ID="btnSave" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </div>
</ContentTemplate>
</asp:UpdatePanel>
</asp:Content>
