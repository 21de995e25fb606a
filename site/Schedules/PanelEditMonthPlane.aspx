<%@ Page Language="C#" AutoEventWireup="true" Inherits="PanelEditMonthPlane" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxButton ID="ASPxButtonRefreshProfile" runat="server" OnClick="ASPxButtonRefreshProfile_Click" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server"><Columns><dx:GridViewDataTextColumn FieldName="Name" /><dx:GridViewDataTextColumn FieldName="Description" /><dx:GridViewDataTextColumn FieldName="IdProfile"><DataItemTemplate><asp:ImageButton ID="ImageEditProfile" runat="server" OnCommand="ImageEditProfile_Command" CommandArgument='<%# Eval("IdProfile") %>' /><asp:ImageButton ID="ImageDeletePlane" runat="server" OnCommand="ImageDeletePlane_Command" CommandArgument='<%# Eval("IdProfile") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
</asp:Content>
