<%@ Page Language="C#" AutoEventWireup="true" Inherits="PanelEditApprovals" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxCheckBox ID="ASPxCheckBoxAdminApproval" runat="server" />
    <dx:ASPxPageControl ID="ASPxPageControl1" runat="server"><TabPages><dx:TabPage /><dx:TabPage /><dx:TabPage /><dx:TabPage /><dx:TabPage /></TabPages></dx:ASPxPageControl>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
    <dx:ASPxButton ID="ASPxButtonApproveSelected" runat="server" Text="<%$ Resx:ApproveSelected %>" OnClick="ASPxButtonApproveSelected_Click" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelected" runat="server" Text="<%$ Resx:DeleteSelected %>" OnClick="ASPxButtonDeleteSelected_Click" />
    <dx:ASPxGridView ID="ASPxGridViewAbsences" runat="server" />
    <asp:HiddenField ID="SendA" runat="server" />
    <dx:ASPxButton ID="ASPxButtonApproveSelectedAbsences" runat="server" Text="<%$ Resx:ApproveSelected %>" OnClick="ASPxButtonApproveSelectedAbsences_Click" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelectedAbsences" runat="server" Text="<%$ Resx:DeleteSelected %>" OnClick="ASPxButtonDeleteSelectedAbsences_Click" />
    <dx:ASPxGridView ID="ASPxGridViewVacations" runat="server" />
    <asp:HiddenField ID="SendB" runat="server" />
    <dx:ASPxButton ID="ASPxButtonApproveSelectedVacations" runat="server" Text="<%$ Resx:ApproveSelected %>" OnClick="ASPxButtonApproveSelectedVacations_Click" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelectedVacations" runat="server" Text="<%$ Resx:DeleteSelected %>" OnClick="ASPxButtonDeleteSelectedVacations_Click" />
    <dx:ASPxGridView ID="ASPxGridViewExtraHours" runat="server" OnRowUpdating="ASPxGridViewExtraHours_RowUpdating" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
    <dx:ASPxGridView ID="ASPxGridViewPackageHours" runat="server" />
    <dx:ASPxButton ID="ASPxButtonApproveSelectedPackageHours" runat="server" Text="<%$ Resx:ApproveSelected %>" OnClick="ASPxButtonApproveSelectedPackageHours_Click" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelectedPackageHours" runat="server" Text="<%$ Resx:DeleteSelected %>" OnClick="ASPxButtonDeleteSelectedPackageHours_Click" />
</asp:Content>
