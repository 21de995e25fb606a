<%@ Page Language="C#" AutoEventWireup="true" Inherits="EmployeeMovements" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonBack" runat="server" OnClick="Buttonback_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ButtonConsult_Click" />
    <dx:ASPxButton ID="ASPxButtonNew" runat="server" OnClick="ASPxButtonNew_Click" />
    <dx:ASPxLabel ID="ASPxLabel6" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" AllowFocusedNode="true" />
    <dx:ASPxLabel ID="ASPxLabelYear" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMonth" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMonth" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="id"><Columns><dx:GridViewDataTextColumn FieldName="day" Name="day" /><dx:GridViewDataTextColumn FieldName="mov1" /><dx:GridViewDataTextColumn FieldName="mov2" /><dx:GridViewDataTextColumn FieldName="mov3" /><dx:GridViewDataTextColumn FieldName="mov4" /><dx:GridViewDataTextColumn FieldName="mov5" /><dx:GridViewDataTextColumn FieldName="mov6" /><dx:GridViewDataTextColumn FieldName="mov7" /><dx:GridViewDataTextColumn FieldName="mov8" /><dx:GridViewDataTextColumn FieldName="mov9" /><dx:GridViewDataTextColumn FieldName="mov10" /><dx:GridViewDataTextColumn Name="edit"><DataItemTemplate><asp:ImageButton ID="ImageButtonEditPanel" runat="server" OnCommand="ImageButtonEditPanel_Command" CommandArgument='<%# Eval("day") %>' AlternateText='<%# time.track.logic.Resources.Localization.Resx.Edit %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <div id="panelPopup" hidden><button type="button" onclick="this.parentNode.hidden = true">&times;</button><br /><iframe id="panelFrame" style="width:100%;height:500px"></iframe></div>
    <script>
        function openPanel(url) { document.getElementById('panelFrame').src = url; document.getElementById('panelPopup').hidden = false; }
        function showPanelNew() { openPanel('../Employees/PanelAddMovimentsMultipleEmployees.aspx?dataassignment=true'); }
        function showPanel() { openPanel('../Employees/PanelEditMoviments.aspx?day=true'); }
    </script>
</asp:Content>
