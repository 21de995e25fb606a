<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.CanteenMenuBuild" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" Text="<%$ Resx:New %>" OnClick="ButtonNew_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" Text="<%$ Resx:Consult %>" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelMenu" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMenu" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel000" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMonth" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ASPxComboBoxMonth_SelectedIndexChanged" />
    <dx:ASPxLabel ID="ASPxLabel4" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxWeek" runat="server" />
    <asp:Label ID="LabelContact" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDate" runat="server" Text="<%$ Resx:Date %>" />
    <dx:ASPxComboBox ID="ASPxComboBoxDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSubmenuNumber" runat="server" Text="<%$ Resx:Submenu %>" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditSubmenuNumber" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelPlates" runat="server" Text="<%$ Resx:Dishes %>" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="CanteenPlates" />
    <dx:ASPxButton ID="ASPxButtonAddMenu" runat="server" Text="<%$ Resx:Add %>" OnClick="ASPxButtonAddMenu_Click" />
    <dx:ASPxButton ID="ASPxButtonEditMenu" runat="server" Text="<%$ Resx:Edit %>" OnClick="ASPxButtonEditMenu_Click" />
    <dx:ASPxButton ID="ASPxButtonClear" runat="server" Text="<%$ Resx:Clean %>" OnClick="ASPxButtonClear_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="id" OnRowDeleting="ASPxGridView1_RowDeleting"><Columns><dx:GridViewCommandColumn><CustomButtons><dx:GridViewCommandColumnCustomButton ID="editButton" Text="<%$ Resx:Edit %>" /><dx:GridViewCommandColumnCustomButton ID="deleteButton" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataDateColumn FieldName="date" Name="date" /><dx:GridViewDataTextColumn FieldName="submenuNumber" Name="submenuNumber" /><dx:GridViewDataTextColumn FieldName="plateType" Name="typeName" /><dx:GridViewDataTextColumn FieldName="plate" Name="plates" /></Columns></dx:ASPxGridView>
</asp:Content>
