<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChatAI" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
        <dx:ASPxImage ID="PageHeaderImage" runat="server" />
        <span><%: CurrentUserName %></span>
        <dx:ASPxMemo ID="ASPxMemoMessage" runat="server" />
        <dx:ASPxButton ID="ASPxButtonSend" runat="server" Text="Send" />
    </ContentTemplate></asp:UpdatePanel>
</asp:Content>
