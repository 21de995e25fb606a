<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagementSectorsValidationEdit" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelStartDate" runat="server" Text="<%$ Resx:StartDate %>" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" OnDateChanged="ASPxDateEdit_DateChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelEndDate" runat="server" Text="<%$ Resx:EndDate %>" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" OnDateChanged="ASPxDateEdit_DateChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowApproved" runat="server" OnCheckedChanged="ASPxCheckBoxShowApproved_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowAll" runat="server" OnCheckedChanged="ASPxCheckBoxShowAll_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="gridExceptionList" runat="server" KeyFieldName="idTaskManagementEmployeesOrMachinesMovements" OnHtmlRowCreated="gridExceptionList_HtmlRowCreated" OnRowUpdating="gridExceptionList_RowUpdating"><Columns><dx:GridViewCommandColumn ShowSelectCheckbox="true" ShowEditButton="true" /><dx:GridViewDataTextColumn FieldName="employee" Name="employeeName" ReadOnly="true" /><dx:GridViewDataTextColumn FieldName="machine" Name="machine" ReadOnly="true" /><dx:GridViewDataDateColumn FieldName="startDate" Name="startDate" ReadOnly="true" /><dx:GridViewDataDateColumn FieldName="endDate" Name="endDate" ReadOnly="true" /><dx:GridViewDataTextColumn FieldName="observations" Name="validationObs" /><dx:GridViewDataCheckColumn FieldName="approved" Name="approved" /><dx:GridViewDataTextColumn Name="delete"><DataItemTemplate><asp:ImageButton ID="ImageButtonDelete" runat="server" OnCommand="ImageButtonDelete_Command" CommandArgument='<%# Eval("idTaskManagementEmployeesOrMachinesMovements") %>' AlternateText='<%# Resx.Delete %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ASPxButtonApproveSelected" runat="server" Text="<%$ Resx:ApproveSelected %>" OnClick="ASPxButtonApproveSelected_Click" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelected" runat="server" Text="<%$ Resx:DeleteSelected %>" OnClick="ASPxButtonDeleteSelected_Click" />
</asp:Content>
