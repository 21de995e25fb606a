<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.EmployeeList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelDepartment" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDisable" runat="server" OnCheckedChanged="ASPxCheckBoxDisable_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdEmployees" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared" OnCustomButtonInitialize="ASPxGridView1_CustomButtonInitialize" OnCustomButtonCallback="ASPxGridView1_CustomButtonCallback"><Columns><dx:GridViewCommandColumn><CustomButtons><dx:GridViewCommandColumnCustomButton ID="editButton" Text="<%$ Resx:Edit %>" /><dx:GridViewCommandColumnCustomButton ID="processOnServerCustomButtonEnable" Text="<%$ Resx:EnableDisable %>" /><dx:GridViewCommandColumnCustomButton ID="processOnServerCustomButtonDisable" Text="<%$ Resx:EnableDisable %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn Name="number" FieldName="Number" /><dx:GridViewDataTextColumn Name="name" FieldName="Name" /><dx:GridViewDataTextColumn Name="rhEmployeeNumber" FieldName="RhEmployeeNumber" /><dx:GridViewDataTextColumn Name="department" FieldName="DepartmentName" /><dx:GridViewDataTextColumn Name="city" FieldName="CityName" /><dx:GridViewDataTextColumn Name="scale" FieldName="ProfileName" /><dx:GridViewDataTextColumn Name="EnableDisable"><DataItemTemplate><asp:ImageButton ID="ImageButtonEnable" runat="server" /><asp:ImageButton ID="ImageButtonDisable" runat="server" /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
