<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagementSectorsValidationEdit" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelStartDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEndDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowApproved" runat="server" OnCheckedChanged="ASPxCheckBoxShowApproved_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowAll" runat="server" OnCheckedChanged="ASPxCheckBoxShowAll_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="gridExceptionList" runat="server" OnHtmlRowCreated="gridExceptionList_HtmlRowCreated" OnRowUpdating="gridExceptionList_RowUpdating" />
    <dx:ASPxButton ID="ASPxButtonApproveSelected" runat="server" OnClick="ASPxButtonApproveSelected_Click" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelected" runat="server" OnClick="ASPxButtonDeleteSelected_Click" />
</asp:Content>
