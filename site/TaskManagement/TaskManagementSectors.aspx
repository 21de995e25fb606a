<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagement_TaskManagementSectors" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ButtonConsult_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="id" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowInserting="ASPxGridView1_RowInserting"><Columns><dx:GridViewCommandColumn ShowEditButton="true" /><dx:GridViewDataTextColumn FieldName="sectorNumber" Name="number" ReadOnly="true" /><dx:GridViewDataTextColumn FieldName="sector" Caption="<%$ Resx:Sector %>" ReadOnly="true" /><dx:GridViewDataTextColumn FieldName="code" Name="code" ReadOnly="true" /><dx:GridViewDataTextColumn FieldName="name" Name="name" ReadOnly="true" /><dx:GridViewDataCheckColumn FieldName="done" Name="hasDone" /><dx:GridViewDataTextColumn Name="edit"><DataItemTemplate><asp:ImageButton ID="ImageButtonEditPanel" runat="server" OnCommand="ImageButtonEditPanel_Command" CommandArgument='<%# Eval("id") %>' AlternateText='<%# Resx.Edit %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="CostCentersTasks" />
    <div id="panelPopup" hidden><button type="button" onclick="this.parentNode.hidden = true">&times;</button><br /><iframe id="panelFrame" style="width:100%;height:500px"></iframe></div>
    <script>
        function openPanel(url) { document.getElementById('panelFrame').src = url; document.getElementById('panelPopup').hidden = false; }
        function showPanel() { openPanel('PanelSectorsMovements.aspx'); }
    </script>
</asp:Content>
