<%@ Page Language="C#" AutoEventWireup="true" Inherits="ApproveOlderVacations" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButton2" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabelYear" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" OnSelectedIndexChanged="ASPxComboBoxYear_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared"><Columns><dx:GridViewCommandColumn ShowSelectCheckbox="true" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="older" Name="older" /><dx:GridViewDataTextColumn FieldName="alterarEstado" Name="alterarEstado"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("idVacationsResume") + ";" + Eval("name") + ";" + Eval("idEmployees") + ";" + Eval("year") %>' AlternateText='<%# Resx.Approve %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonApproveSelected" runat="server" OnClick="ASPxButtonApproveSelected_Click" />
</asp:Content>
