<%@ Page Language="C#" AutoEventWireup="true" Inherits="ApproveAbsencesAdmin" MasterPageFile="~/MasterPages/Site.Master" %>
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
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared"><Columns><dx:GridViewCommandColumn ShowSelectCheckbox="true" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="nameReason" Name="nameReason" /><dx:GridViewDataTextColumn FieldName="startDate" Name="startDate" /><dx:GridViewDataTextColumn FieldName="endDate" Name="endDate" /><dx:GridViewDataTextColumn FieldName="alterarEstado" Name="alterarEstado"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("idAbsences") %>' AlternateText='<%# Resx.Approve %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("idAbsences") %>' AlternateText='<%# Resx.Reject %>' /><asp:Image ID="ImageAlreadyApproved" runat="server" AlternateText='<%# Resx.Approved %>' /><asp:Image ID="ImageApproved" runat="server" AlternateText='<%# Resx.Approved %>' /><asp:Image ID="ImageNotApproved" runat="server" AlternateText='<%# Resx.Pending %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonApproveSelected" runat="server" OnClick="ASPxButtonApproveSelected_Click" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelected" runat="server" OnClick="ASPxButtonDeleteSelected_Click" />
</asp:Content>
