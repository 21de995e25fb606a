<%@ Page Language="C#" AutoEventWireup="true" Inherits="AuthenticationPathList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnRowDeleting="ASPxGridView1_RowDeleting" />
    <dx:GridViewCommandColumnCustomButton ID="seeButton" runat="server" />
    <dx:GridViewCommandColumnCustomButton ID="deleteButton" runat="server" />
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
