<%@ Page Language="C#" AutoEventWireup="true" Inherits="WorkFlow_AprovVac" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonRecalc" runat="server" Text="<%$ Resx:Recalculate %>" OnClick="ASPxButtonRecalc_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabelYear" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" OnSelectedIndexChanged="ASPxComboBoxYear_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated" OnCustomColumnDisplayText="GridView_CustomColumnDisplayText"><Columns><dx:GridViewDataTextColumn FieldName="emplName" Name="emplName" /><dx:GridViewDataTextColumn FieldName="nDiasMarcados" Name="nDiasMarcados" /><dx:GridViewDataTextColumn FieldName="totalDias" Name="totalDias" /><dx:GridViewDataTextColumn FieldName="app" Name="app"><DataItemTemplate><asp:ImageButton ID="ImageButtonApp" runat="server" OnCommand="ImageButtonApp_Command" CommandArgument='<%# Eval("idEmployee") %>' AlternateText='<%# Resx.Approve %>' /><asp:ImageButton ID="ImageButtonNotApp" runat="server" OnCommand="ImageButtonNotApp_Command" CommandArgument='<%# Eval("idEmployee") %>' AlternateText='<%# Resx.Reject %>' /><asp:Image ID="ImageApp" runat="server" AlternateText='<%# Resx.Approved %>' /><asp:Image ID="ImageNotApp" runat="server" AlternateText='<%# Resx.Pending %>' /><asp:ImageButton ID="ImageButtonDetails" runat="server" OnCommand="ImageButtonDetails_Command" CommandArgument='<%# Eval("idEmployee") %>' AlternateText='<%# Resx.Details %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
