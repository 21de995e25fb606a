<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.ExpenseList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonNew" runat="server" Text="<%$ Resx:New %>" OnClick="ASPxButtonNew_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabelStartDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEndDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelFilter" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server"><Items><dx:ListEditItem Value="0" /><dx:ListEditItem Value="1" /><dx:ListEditItem Value="2" /><dx:ListEditItem Value="3" /></Items></dx:ASPxRadioButtonList>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdExpenses" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated" OnRowUpdating="ASPxGridView1_RowUpdating" OnStartRowEditing="ASPxGridView1_StartRowEditing" OnHtmlDataCellPrepared="ASPxGridView1_HtmlDataCellPrepared"><Columns><dx:GridViewCommandColumn Name="buttons" /><dx:GridViewDataTextColumn FieldName="EmployeeNumber" Name="number" ReadOnly="true" /><dx:GridViewDataTextColumn FieldName="EmployeeName" Name="employeeName" ReadOnly="true" /><dx:GridViewDataTextColumn FieldName="ExpenseType" Name="type" ReadOnly="true" /><dx:GridViewDataDateColumn FieldName="RequestDate" Name="requestDate" ReadOnly="true" /><dx:GridViewDataTextColumn FieldName="Description" Name="description" ReadOnly="true" /><dx:GridViewDataTextColumn FieldName="RequestedValue" Name="requestedValue" ReadOnly="true" /><dx:GridViewDataTextColumn FieldName="ApprovedValue" Name="approvedValue" /><dx:GridViewDataDateColumn FieldName="ExpectedPaymentDate" Name="expectedPaymentDate" /><dx:GridViewDataCheckColumn FieldName="Paid" /><dx:GridViewDataTextColumn FieldName="Approvals" Name="approvals" ReadOnly="true" /><dx:GridViewDataTextColumn Name="approved" ReadOnly="true"><DataItemTemplate><asp:Image ID="ImageNotApproved" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Rejected %>' /><asp:Image ID="ImageApproved" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Approved %>' /><asp:Image ID="ImagePending" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Pending %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn Name="ApproveReject" ReadOnly="true"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Approve %>' OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("IdExpenses") %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Reject %>' OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("IdExpenses") %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn Name="edit" ReadOnly="true"><DataItemTemplate><asp:ImageButton ID="ImageButtonEdit" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Edit %>' OnCommand="ImageButtonEdit_Command" CommandArgument='<%# Eval("IdExpenses") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
<script runat="server">
    // The filter's item texts: the Resx strings for the values the code compares against.
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        string[] texts = { time.track.logic.Resources.Localization.Resx.All, time.track.logic.Resources.Localization.Resx.Pending, time.track.logic.Resources.Localization.Resx.Approved, time.track.logic.Resources.Localization.Resx.Rejected };
        for (int i = 0; i < texts.Length; i++) ASPxRadioButtonList.Items[i].Text = texts[i];
        if (ASPxRadioButtonList.SelectedIndex < 0) ASPxRadioButtonList.SelectedIndex = 0;
    }
</script>
