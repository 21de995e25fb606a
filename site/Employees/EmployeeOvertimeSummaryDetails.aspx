<%@ Page Language="C#" AutoEventWireup="true" Inherits="Employees_EmployeeOvertimeSummaryDetails" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ButtonRefreshData_Click" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxGridView ID="ASPxGridViewSequentialScales" runat="server" KeyFieldName="idWorkResumeExtraHours" OnRowUpdating="ASPxGridViewSequentialScales_RowUpdating" OnRowDeleting="ASPxGridViewSequentialScales_RowDeleting" OnRowInserting="ASPxGridViewSequentialScales_RowInserting" OnHtmlRowPrepared="ASPxGridViewSequentialScales_HtmlRowPrepared"><Columns><dx:GridViewCommandColumn ShowEditButton="true" /><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="depName" Name="depName" ReadOnly="true" /><dx:GridViewDataTextColumn FieldName="extraStart" Name="extraStart" /><dx:GridViewDataTextColumn FieldName="extraEnd" Name="extraEnd" /><dx:GridViewDataTextColumn FieldName="extraHours" Name="extraHours" /><dx:GridViewDataTextColumn FieldName="compensation" Name="compensation" /><dx:GridViewDataTextColumn FieldName="fundament" Name="fundament" /><dx:GridViewDataTextColumn FieldName="validationObs" Name="validationObs" /><dx:GridViewDataCheckColumn FieldName="extraHoursApproved" Name="approved"><DataItemTemplate><dx:ASPxCheckBox ID="chk" runat="server" ReadOnly="true" /></DataItemTemplate></dx:GridViewDataCheckColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonDeleteBreak" runat="server" OnClick="ButtonDelete_Click" />
    <dx:ASPxButton ID="ASPxButtonSave" runat="server" OnClick="ASPxButtonSave_Click" />
</asp:Content>
