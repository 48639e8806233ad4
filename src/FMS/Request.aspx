<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FMS_Request" Title="Request" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2><asp:Label ID="lblheader" runat="server" Text="FMS" /> - Request</h2>
    <uc:Message ID="MessageBox" runat="server" />
    <div id="cardInput" runat="server">
        <p>Module <asp:TextBox ID="txtModule" runat="server" ReadOnly="true" /></p>
        <p>Subject <asp:TextBox ID="txtSubject" runat="server" MaxLength="500" /></p>
        <p>Remarks <asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" Rows="6" Columns="60" /></p>
        <input type="button" id="htmlSend" runat="server" value="Send" onclick="document.getElementById('btnSend').click();" />
        <asp:Button ID="btnSend" runat="server" ClientIDMode="Static" CssClass="hidden" OnClick="btnSend_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </div>
</asp:Content>
