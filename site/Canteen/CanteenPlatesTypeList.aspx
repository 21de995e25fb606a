<%@ Page Language="C#" AutoEventWireup="true" Inherits="CanteenPlatesTypeList" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
    <dx:ASPxTreeList ID="ASPxTreeList1" runat="server" KeyFieldName="id" ParentFieldName="idFather" OnProcessDragNode="ASPxTreeList1_ProcessDragNode" OnNodeUpdating="ASPxTreeList_NodeUpdating" OnNodeDeleting="ASPxTreeList_NodeDeleting" OnHtmlRowPrepared="tlData_HtmlRowPrepared"><Columns><dx:TreeListCommandColumn><EditButton Visible="true" /><CustomButtons><dx:TreeListCommandColumnCustomButton ID="btnDeleteDepartment" /></CustomButtons></dx:TreeListCommandColumn><dx:TreeListDataColumn FieldName="name" Caption="<%$ Resx:Name %>" /></Columns></dx:ASPxTreeList>
    <script>
        // The row's delete button: the page method DeleteDepartment deletes the plate type, then the list is read again.
        document.querySelectorAll('[data-button-id="btnDeleteDepartment"]').forEach(function (a) { a.textContent = '<%= HttpUtility.JavaScriptStringEncode(delete) %>'; });
        document.addEventListener('click', function (e) {
            var button = e.target.closest('[data-button-id="btnDeleteDepartment"]');
            if (!button) return;
            e.preventDefault();
            if (!confirm('<%= HttpUtility.JavaScriptStringEncode(deleteQ) %>')) return;
            fetch('CanteenPlatesTypeList.aspx/DeleteDepartment', { method: 'POST', headers: { 'Content-Type': 'application/json; charset=utf-8' }, body: JSON.stringify({ id: button.getAttribute('data-key') }) })
                .then(function (r) { return r.json(); })
                .then(function (r) { alert(r.d >= 0 ? '<%= HttpUtility.JavaScriptStringEncode(deleteSuccess) %>' : '<%= HttpUtility.JavaScriptStringEncode(deleteError) %>'); location.href = location.href; });
        });
    </script>
</asp:Content>
