<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.EmployeesDataAssignment" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="Button1" runat="server" OnClick="ButtonSync_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabel000" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxAction" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdEmployees"><Columns><dx:GridViewCommandColumn ShowSelectCheckbox="true" /><dx:GridViewDataTextColumn Name="number" FieldName="Number" /><dx:GridViewDataTextColumn Name="name" FieldName="Name" /><dx:GridViewDataTextColumn Name="department" FieldName="DepartmentName" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <div id="panelPopup" hidden><button type="button" onclick="this.parentNode.hidden = true">&times;</button><br /><iframe id="panelFrame" style="width:100%;height:500px"></iframe></div>
    <script>
        function openPanel(url) { document.getElementById('panelFrame').src = url; document.getElementById('panelPopup').hidden = false; }
        function showPanelMovements() { openPanel('PanelAddMovimentsMultipleEmployees.aspx?dataassignment=true'); }
        function showPanelSchedule() { openPanel('../EmployeesDataAssignment/PanelSchedule.aspx'); }
        function showPanelVacationsCreate() { openPanel('../EmployeesDataAssignment/PanelVacationsCreate.aspx'); }
        function showPanelVacationsNotAllowed() { openPanel('../EmployeesDataAssignment/PanelVacationsNotAllowed.aspx'); }
        function showPanelDepartment() { openPanel('../EmployeesDataAssignment/PanelDepartment.aspx'); }
        function showPanelAutomaticInOut() { openPanel('../EmployeesDataAssignment/PanelAutomaticInOut.aspx'); }
        function showPanelLeaders() { openPanel('../EmployeesDataAssignment/PanelLeaders.aspx'); }
        function showPanelVacations() { openPanel('../EmployeesDataAssignment/PanelVacations.aspx'); }
        function showPanelParameters() { openPanel('../EmployeesDataAssignment/PanelParameters.aspx'); }
        function showPanelPackageHours() { openPanel('../EmployeesDataAssignment/PanelPackageHours.aspx'); }
        function showPanelProfessionalCategory() { openPanel('../EmployeesDataAssignment/PanelProfessionalCategory.aspx'); }
        function showPanelCompetences() { openPanel('../EmployeesDataAssignment/PanelCompetences.aspx'); }
        function showPanelTraining() { openPanel('../EmployeesDataAssignment/PanelTraining.aspx'); }
        function showPanelMaritalStatus() { openPanel('../EmployeesDataAssignment/PanelMaritalStatus.aspx'); }
        function showPanelGender() { openPanel('../EmployeesDataAssignment/PanelGender.aspx'); }
        function showPanelZones() { openPanel('../EmployeesDataAssignment/PanelZones.aspx'); }
        function showPanelTasks() { openPanel('../EmployeesDataAssignment/PanelTasks.aspx'); }
        function showPanelEmployeesTypeExtraHours() { openPanel('../EmployeesDataAssignment/PanelEmployeesTypeExtraHours.aspx'); }
        function showPanelProofOfLife() { openPanel('../EmployeesDataAssignment/PanelProofOfLife.aspx'); }
        function showPanelDocumentsType() { openPanel('../EmployeesDataAssignment/PanelDocumentsType.aspx'); }
        function showPanelScalesServices() { openPanel('../EmployeesDataAssignment/PanelScalesServices.aspx'); }
    </script>
</asp:Content>
