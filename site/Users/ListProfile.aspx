<%@ Page Language="C#" AutoEventWireup="true" Inherits="ListProfile" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxGridView ID="GridViewEditService" runat="server"><Columns><dx:GridViewDataTextColumn FieldName="Name" Name="name" /><dx:GridViewDataTextColumn FieldName="Description" Name="description" /><dx:GridViewDataTextColumn FieldName="IdRoles" Name="edit"><DataItemTemplate><asp:ImageButton ID="ImageEditProfile" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Edit %>' OnCommand="ImageEditProfile_Command" CommandArgument='<%# Eval("IdRoles") %>' /><asp:ImageButton ID="ImageButtonCopy" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Copy %>' OnCommand="ImageButtonCopy_Command" CommandArgument='<%# Eval("IdRoles") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click1" />
</asp:Content>
