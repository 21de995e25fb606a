<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagement_TaskManagementSectorsMovementsSimple" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelSectors" runat="server" Text="<%$ Resx:Sectors %>" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEdit1" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBox" runat="server" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelobservations" runat="server" Text="<%$ Resx:Observations %>" />
    <dx:ASPxMemo ID="ASPxMemoobservations" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="id" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated"><Columns><dx:GridViewDataTextColumn FieldName="code" Name="code" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="employee" Name="employeeName" /><dx:GridViewDataTextColumn FieldName="machine" Name="machine" /><dx:GridViewDataDateColumn FieldName="startDate" Name="startDate" /><dx:GridViewDataTextColumn Name="Editar"><DataItemTemplate><asp:ImageButton ID="ImageButtonEntryMovement" runat="server" OnCommand="ImageButtonEntryMovement_Command" CommandArgument='<%# Eval("idSectors") + ";" + Eval("idTaskManagement") + ";" + Eval("idTaskManagementEmployeesOrMachinesMovements") + ";" + Eval("idEmployees") + ";" + Eval("onBreak") %>' AlternateText='<%# Resx.EntryWork %>' /><asp:ImageButton ID="ImageButtonBreakMovement" runat="server" OnCommand="ImageButtonBreakMovement_Command" CommandArgument='<%# Eval("idSectors") + ";" + Eval("idTaskManagement") + ";" + Eval("idTaskManagementEmployeesOrMachinesMovements") + ";" + Eval("idEmployees") + ";" + Eval("startDate") %>' AlternateText='<%# Resx.ExitToPause %>' /><asp:ImageButton ID="ImageButtonExitMovement" runat="server" OnCommand="ImageButtonExitMovement_Command" CommandArgument='<%# Eval("idSectors") + ";" + Eval("idTaskManagement") + ";" + Eval("idTaskManagementEmployeesOrMachinesMovements") + ";" + Eval("idEmployees") + ";" + Eval("startDate") %>' AlternateText='<%# Resx.ExitWork %>' /><asp:ImageButton ID="ImageButtonEndTask" runat="server" OnCommand="ImageButtonEndTask_Command" CommandArgument='<%# Eval("idSectors") + ";" + Eval("idTaskManagement") + ";" + Eval("id") %>' AlternateText='<%# Resx.EndTask %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <div id="panelPopup" hidden><button type="button" onclick="this.parentNode.hidden = true">&times;</button><br /><iframe id="panelFrame" style="width:100%;height:500px"></iframe></div>
    <script>
        function openPanel(url) { document.getElementById('panelFrame').src = url; document.getElementById('panelPopup').hidden = false; }
        function showPanel() { openPanel('PanelSectorsMovements.aspx?from=TaskManagementSectorsMovementsSimple'); }
    </script>
</asp:Content>
