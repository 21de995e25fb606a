<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.TaskManagement_SectorsMovements" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ButtonConsult_Click" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowMovementsDone" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowTasksDone" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxSector" runat="server" OnSelectedIndexChanged="ASPxComboBoxSector_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="SectorsMovements" />
</asp:Content>
