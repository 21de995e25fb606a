<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportEmployeesCustomExport" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxButton ID="ASPxButton2" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server"><Columns><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="gender" /><dx:GridViewDataTextColumn FieldName="maritalStatus" /><dx:GridViewDataTextColumn FieldName="dateBirth" /><dx:GridViewDataTextColumn FieldName="age" /><dx:GridViewDataTextColumn FieldName="joinDate" /><dx:GridViewDataTextColumn FieldName="yearsService" /><dx:GridViewDataTextColumn FieldName="department" Name="department" /><dx:GridViewDataTextColumn FieldName="identityTicket" /><dx:GridViewDataTextColumn FieldName="identityTicketDate" /><dx:GridViewDataTextColumn FieldName="fiscalNumber" /><dx:GridViewDataTextColumn FieldName="socialSecurity" /><dx:GridViewDataTextColumn FieldName="academicDegreeName" /><dx:GridViewDataTextColumn FieldName="nationalityName" /><dx:GridViewDataTextColumn FieldName="address" /><dx:GridViewDataTextColumn FieldName="postalCode" /><dx:GridViewDataTextColumn FieldName="cityName" /><dx:GridViewDataTextColumn FieldName="personalMobilePhone" /><dx:GridViewDataTextColumn FieldName="personalEmail" /><dx:GridViewDataTextColumn FieldName="vacations" Name="vacations" /><dx:GridViewDataTextColumn FieldName="hoursPackage" /><dx:GridViewDataTextColumn FieldName="training" /><dx:GridViewDataTextColumn FieldName="contractName" /><dx:GridViewDataTextColumn FieldName="contractDate" /><dx:GridViewDataTextColumn FieldName="category" /><dx:GridViewDataTextColumn FieldName="salary" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
