<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_DashboardStack" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <div id="newsDiv" runat="server"></div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
