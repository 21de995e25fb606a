<%@ Page Language="C#" AutoEventWireup="true" Inherits="ApproveEmployees" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <asp:LinkButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click"><%= time.track.logic.Resources.Localization.Resx.Consult %></asp:LinkButton>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdEmployee"><Columns><dx:GridViewDataTextColumn Name="number" FieldName="Number" /><dx:GridViewDataTextColumn Name="name" FieldName="Name" /><dx:GridViewDataTextColumn Name="department" FieldName="DepartmentName" /><dx:GridViewDataTextColumn Name="typeOfApproval" FieldName="TypeOfApproval"><DataItemTemplate><%# GetApprovalTypeText(Eval("TypeOfApproval")) %></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn Name="approveReject"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Approve %>' OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("IdEmployee") %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Reject %>' OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("IdEmployee") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
