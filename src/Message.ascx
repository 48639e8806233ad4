<%@ Control Language="C#" Inherits="Message" %>
<div id="divMessage" runat="server" class="message"><asp:Literal ID="litMessage" runat="server" /></div>
