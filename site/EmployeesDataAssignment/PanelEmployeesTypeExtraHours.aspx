<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.EmployeesDataAssignment.PanelEmployeesTypeExtraHours" MasterPageFile="~/MasterPages/Popups.master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdTypeExtraHours"><Columns><dx:GridViewCommandColumn ShowSelectCheckbox="true" /><dx:GridViewDataTextColumn Name="code" FieldName="Code" /><dx:GridViewDataTextColumn Name="description" FieldName="Description" /><dx:GridViewDataTextColumn Name="factor" FieldName="Factor" /></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
</asp:Content>
