<%@ Page Language="C#" AutoEventWireup="true" Inherits="ApproveEmployees" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server"><Columns><dx:GridViewDataTextColumn><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("IdEmployee") %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("IdEmployee") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
