<%@ Page Language="C#" AutoEventWireup="true" Inherits="EmployeeWorkResume" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ButtonLoad_Click" />
    <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" OnSelectedIndexChanged="ASPxComboBoxYear_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabel000" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMonth" runat="server" OnSelectedIndexChanged="ASPxComboBoxMonth_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server"><Columns><dx:GridViewDataTextColumn FieldName="emplName" Name="emplName" /><dx:GridViewDataTextColumn FieldName="minWorkHours" Name="minWorkHours" /><dx:GridViewDataTextColumn FieldName="efectiveWorkHours" Name="efectiveWorkHours" /><dx:GridViewDataTextColumn FieldName="extraHours" Name="extraHours" /><dx:GridViewDataTextColumn FieldName="saldoHoras" Name="saldoHoras" /><dx:GridViewDataTextColumn FieldName="bolsa" /><dx:GridViewDataTextColumn FieldName="ignored" /><dx:GridViewDataTextColumn FieldName="lateTime" Name="lateTime" /><dx:GridViewDataTextColumn FieldName="hComp" /><dx:GridViewDataTextColumn Name="seeDetails"><DataItemTemplate><asp:ImageButton ID="ImageButtonDetails" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Details %>' OnCommand="ImageButtonDetails_Command" CommandArgument='<%# Eval("idEmployee") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
