<%@ Page Language="C#" AutoEventWireup="true" Inherits="CanteenPlatesTypeList" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
    <dx:ASPxTreeList ID="ASPxTreeList1" runat="server" KeyFieldName="id" ParentFieldName="idFather" OnProcessDragNode="ASPxTreeList1_ProcessDragNode" OnNodeUpdating="ASPxTreeList_NodeUpdating" OnNodeDeleting="ASPxTreeList_NodeDeleting" OnHtmlRowPrepared="tlData_HtmlRowPrepared"><Columns><dx:TreeListCommandColumn><CustomButtons><dx:TreeListCommandColumnCustomButton ID="btnDeleteDepartment" /></CustomButtons></dx:TreeListCommandColumn><dx:TreeListDataColumn FieldName="name" /></Columns></dx:ASPxTreeList>
</asp:Content>
