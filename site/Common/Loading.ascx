<%@ Control Language="C#" AutoEventWireup="true" Inherits="Common_Loading" %>
<asp:UpdateProgress ID="UpdateProgressPage" runat="server">
    <ProgressTemplate></ProgressTemplate>
</asp:UpdateProgress>
