<%@ Page Language="C#" AutoEventWireup="true" Inherits="ConsultTrackingRequests" MasterPageFile="~/MasterPages/Site.Master" %>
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
    <dx:ASPxCheckBox ID="ASPxCheckBoxSearchByOccurenceDate" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText"><Columns><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="typeOfTracking" Name="typeOfTracking" /><dx:GridViewDataDateColumn FieldName="date" Name="date" /><dx:GridViewDataDateColumn FieldName="dateRequest" Name="dateRequest" Caption="<%$ Resx:RequisitionDate %>" /><dx:GridViewDataTextColumn FieldName="nameEmployeesWhoMadeTheRequest" Name="nameEmployeesWhoMadeTheRequest" /><dx:GridViewDataTextColumn FieldName="approvedRejected" Name="approvedRejected" /><dx:GridViewDataTextColumn FieldName="nameEmployeeApprove" Name="nameEmployeeApprove" /><dx:GridViewDataDateColumn FieldName="dateApprovedRejected" Name="dateApprovedRejected" Caption="<%$ Resx:ConfirmationDate %>" /><dx:GridViewDataTextColumn FieldName="deleted" Name="deleted" /><dx:GridViewDataTextColumn FieldName="nameEmployeeDeleted" Name="nameEmployeeDeleted" /><dx:GridViewDataDateColumn FieldName="dateDeleted" Name="dateDeleted" Caption="<%$ Resx:CancellationDate %>" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
