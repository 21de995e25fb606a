<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.PackageHoursApprove" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButton2" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowDeleted" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdHoursPackageResume" OnCustomButtonInitialize="ASPxGridView1_CustomButtonInitialize" OnRowDeleting="ASPxGridView1_RowDeleting" OnCustomCallback="ASPxGridView1_CustomCallback"><Columns><dx:GridViewCommandColumn Name="buttons" ShowSelectCheckbox="true"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="approveButton" /><dx:GridViewCommandColumnCustomButton ID="deleteButton" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn Name="number" FieldName="Number" /><dx:GridViewDataTextColumn Name="name" FieldName="Name" /><dx:GridViewDataDateColumn Name="date" FieldName="Date" /><dx:GridViewDataTextColumn Name="hours" FieldName="TotalFormatted" /><dx:GridViewDataTextColumn Name="packageHoursBalanceDayManual" FieldName="TotalManualFormatted" /><dx:GridViewDataTextColumn Name="notes" FieldName="NotesByEmployee" /><dx:GridViewDataCheckColumn Name="approved" FieldName="Approved" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonApproveSelected" runat="server" OnClick="ASPxButtonApproveSelected_Click" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelected" runat="server" OnClick="ASPxButtonDeleteSelected_Click" />
    <script>
        // The row's approve button asks the grid's callback to approve that row (approve:<key>); its delete button deletes the row.
        document.addEventListener('click', function (e) {
            var link = e.target.closest && e.target.closest('#<%= ASPxGridView1.ClientID %> a[data-button-id]');
            if (!link) return;
            e.preventDefault();
            var row = link.closest('tr');
            if (link.getAttribute('data-button-id') === 'approveButton') __doPostBack('<%= ASPxGridView1.UniqueID %>', 'CB:approve:' + row.getAttribute('data-key'));
            else __doPostBack('<%= ASPxGridView1.UniqueID %>', 'Delete:' + link.getAttribute('data-command').split(':')[1]);
        });
    </script>
</asp:Content>
<script runat="server">
    // The row buttons' texts: the Resx strings for approve and delete.
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        foreach (var button in ((DevExpress.Web.GridViewCommandColumn)ASPxGridView1.Columns["buttons"]).CustomButtons)
            button.Text = button.ID == "approveButton" ? time.track.logic.Resources.Localization.Resx.Approve : time.track.logic.Resources.Localization.Resx.Delete;
    }
</script>
