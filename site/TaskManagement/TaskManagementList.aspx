<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagement_TaskManagementList" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDisable" runat="server" OnCheckedChanged="ASPxCheckBoxDisable_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated" />
</asp:Content>
