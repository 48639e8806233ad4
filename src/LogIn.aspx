<%@ Page Language="C#" Inherits="LogIn" Title="FMS - Sign in" %>
<%@ Register Src="~/Message.ascx" TagPrefix="uc" TagName="Message" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>FMS - Sign in</title></head>
<body>
    <form id="form1" runat="server">
        <h2>FMS sign in</h2>
        <uc:Message ID="MessageBox" runat="server" Visible="false" />
        <p>Employee code <asp:TextBox ID="txtEmployeeCode" runat="server" /></p>
        <p>Password <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
        <asp:Button ID="btnLogIn" runat="server" Text="Sign in" OnClick="btnLogIn_Click" />
    </form>
</body>
</html>
