<%@ Page Language="C#" AutoEventWireup="true" Inherits="DepartmentList" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
    <dx:ASPxTreeList ID="ASPxTreeList1" runat="server" OnProcessDragNode="ASPxTreeList1_ProcessDragNode" KeyFieldName="IdDepartment" ParentFieldName="IdFather" OnNodeUpdating="ASPxTreeList_NodeUpdating" OnNodeDeleting="ASPxTreeList_NodeDeleting" OnHtmlRowPrepared="tlData_HtmlRowPrepared"><Columns><dx:TreeListDataColumn FieldName="Name" /><dx:TreeListDataColumn FieldName="Description" /><dx:TreeListDataColumn FieldName="Code" /><dx:TreeListDataColumn FieldName="Css" /><dx:TreeListCommandColumn><EditButton Visible="true" /><DeleteButton Visible="true" /></dx:TreeListCommandColumn></Columns></dx:ASPxTreeList>
</asp:Content>
