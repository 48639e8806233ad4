<%@ Page Language="C#" MasterPageFile="~/Site.master" Title="FMS" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p>Facility management: choose a page from the list above.</p>
</asp:Content>
