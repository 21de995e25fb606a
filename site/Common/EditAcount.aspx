<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_EditAcount" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="LabelOldPass" runat="server" />
    <dx:ASPxTextBox ID="txtOldPass" runat="server" Password="true" />
    <dx:ASPxLabel ID="LabelPassword" runat="server" />
    <dx:ASPxTextBox ID="txtNewPassword1" runat="server" Password="true" />
    <dx:ASPxLabel ID="Label1" runat="server" />
    <dx:ASPxTextBox ID="txtNewPassword2" runat="server" Password="true" />
    <dx:ASPxButton ID="ASPxButtonSave" runat="server" OnClick="ButtonSave_Click" />
</asp:Content>
