<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagementMovementsValidation" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButton2" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared"><Columns><dx:GridViewCommandColumn ShowSelectCheckbox="true" /><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="department" Name="department" /><dx:GridViewDataTextColumn FieldName="date" Name="date" /><dx:GridViewDataTextColumn FieldName="mov1" /><dx:GridViewDataTextColumn FieldName="mov2" /><dx:GridViewDataTextColumn FieldName="mov3" /><dx:GridViewDataTextColumn FieldName="mov4" /><dx:GridViewDataTextColumn FieldName="mov5" /><dx:GridViewDataTextColumn FieldName="mov6" /><dx:GridViewDataTextColumn FieldName="mov7" /><dx:GridViewDataTextColumn FieldName="mov8" /><dx:GridViewDataTextColumn FieldName="mov9" /><dx:GridViewDataTextColumn FieldName="mov10" /><dx:GridViewDataTextColumn FieldName="tasks" Caption="<%$ Resx:Tasks %>" /><dx:GridViewDataTextColumn FieldName="total" Name="total" /><dx:GridViewDataTextColumn FieldName="validatedForExport" Name="Validate" Caption="<%$ Resx:Validate %>"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("idWorkResume") %>' AlternateText='<%# Resx.Approve %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("idWorkResume") %>' AlternateText='<%# Resx.Reject %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonApproveSelected" runat="server" Text="<%$ Resx:ApproveSelected %>" OnClick="ASPxButtonApproveSelected_Click" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelected" runat="server" Text="<%$ Resx:DeleteSelected %>" OnClick="ASPxButtonDeleteSelected_Click" />
</asp:Content>
