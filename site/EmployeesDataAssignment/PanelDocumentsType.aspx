<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.EmployeesDataAssignment.PanelDocumentsType" MasterPageFile="~/MasterPages/Popups.master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="Id"><Columns><dx:GridViewCommandColumn ShowSelectCheckbox="true" /><dx:GridViewDataTextColumn Name="name" FieldName="Name" /></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
</asp:Content>
