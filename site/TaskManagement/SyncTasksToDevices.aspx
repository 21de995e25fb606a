<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyncTasksToDevices" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="Button1" runat="server" OnClick="ButtonSync_Click" />
    <dx:ASPxButton ID="ASPxButtonClear" runat="server" OnClick="ASPxButtonClear_Click" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEdit1" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDelete" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
</asp:Content>
