<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagement_TaskManagementSectorsMovements" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ButtonConsult_Click" />
    <dx:ASPxButton ID="ASPxButtonNew" runat="server" OnClick="ASPxButtonNew_Click" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEdit1" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBox" runat="server" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="idTaskManagementEmployeesOrMachinesMovements" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated"><Columns><dx:GridViewDataTextColumn FieldName="sector" Caption="<%$ Resx:Sector %>" /><dx:GridViewDataTextColumn FieldName="code" Name="code" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="employee" Name="employeeName" /><dx:GridViewDataTextColumn FieldName="machine" Name="machine" /><dx:GridViewDataDateColumn FieldName="startDate" Name="startDate" /><dx:GridViewDataDateColumn FieldName="endDate" Name="endDate" /><dx:GridViewDataTextColumn FieldName="alterarEstado" Name="alterarEstado"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("idTaskManagementEmployeesOrMachinesMovements") %>' AlternateText='<%# Resx.Approve %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("idTaskManagementEmployeesOrMachinesMovements") %>' AlternateText='<%# Resx.Reject %>' /><asp:Image ID="ImageApproved" runat="server" AlternateText='<%# Resx.Approved %>' /><asp:Image ID="ImageNotApproved" runat="server" AlternateText='<%# Resx.Pending %>' /><asp:ImageButton ID="ImageButtonEditPanel" runat="server" OnCommand="ImageButtonEditPanel_Command" CommandArgument='<%# Eval("idTaskManagementEmployeesOrMachinesMovements") %>' AlternateText='<%# Resx.Edit %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <div id="panelPopup" hidden><button type="button" onclick="this.parentNode.hidden = true">&times;</button><br /><iframe id="panelFrame" style="width:100%;height:500px"></iframe></div>
    <script>
        function openPanel(url) { document.getElementById('panelFrame').src = url; document.getElementById('panelPopup').hidden = false; }
        function showPanelNew() { openPanel('SectorsAddMovements.aspx'); }
        function showPanel() { openPanel('PanelSectorsMovements.aspx'); }
    </script>
</asp:Content>
