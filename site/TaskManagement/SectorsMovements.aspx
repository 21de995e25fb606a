<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.TaskManagement_SectorsMovements" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ButtonConsult_Click" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowMovementsDone" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowTasksDone" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxSector" runat="server" OnSelectedIndexChanged="ASPxComboBoxSector_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="id" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared"><Columns><dx:GridViewDataTextColumn FieldName="code" Name="code" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="employee" Name="employeeName" /><dx:GridViewDataTextColumn FieldName="machine" Name="machine" /><dx:GridViewDataDateColumn FieldName="startDate" Name="startDate" /><dx:GridViewDataDateColumn FieldName="endDate" Name="endDate" /><dx:GridViewDataTextColumn Name="Editar"><DataItemTemplate><asp:ImageButton ID="ImageButtonEntry" runat="server" OnCommand="ImageButtonEntry_Command" CommandArgument='<%# Eval("id") %>' AlternateText='<%# Resx.EntryWork %>' /><asp:ImageButton ID="ImageButtonExit" runat="server" OnCommand="ImageButtonExit_Command" CommandArgument='<%# Eval("idTaskManagementEmployeesOrMachinesMovements") %>' AlternateText='<%# Resx.ExitWork %>' /><asp:ImageButton ID="ImageButtonEnd" runat="server" OnCommand="ImageButtonEnd_Command" CommandArgument='<%# Eval("id") %>' AlternateText='<%# Resx.EndTask %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="SectorsMovements" />
    <div id="panelPopup" hidden><button type="button" onclick="this.parentNode.hidden = true">&times;</button><br /><iframe id="panelFrame" style="width:100%;height:500px"></iframe></div>
    <script>
        function openPanel(url) { document.getElementById('panelFrame').src = url; document.getElementById('panelPopup').hidden = false; }
        function showPanel() { openPanel('PanelSectorsMovements.aspx?from=SectorsMovements'); }
    </script>
</asp:Content>
