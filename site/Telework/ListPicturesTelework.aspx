<%@ Page Language="C#" AutoEventWireup="true" Inherits="Telework_ListPicturesTelework" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonBack" runat="server" Text="<%$ Resx:Return %>" OnClick="ASPxButtonBack_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ButtonRefreshData_Click" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList1" runat="server" OnSelectedIndexChanged="ASPxRadioButtonList1_SelectedIndexChanged" AutoPostBack="true" SelectedIndex="0"><Items><dx:ListEditItem Value="0" /><dx:ListEditItem Value="1" /></Items></dx:ASPxRadioButtonList>
    <dx:ASPxGridView ID="gridList" runat="server" KeyFieldName="idTeleworkPictures"><Columns><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataDateColumn FieldName="date" Name="date" /><dx:GridViewDataTextColumn Name="picture" Caption="<%$ Resx:Photo %>"><DataItemTemplate><asp:Image ID="ImagePicture" runat="server" ImageUrl='<%# Eval("url") %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn Name="edit"><DataItemTemplate><asp:ImageButton ID="ImageButtonEdit" runat="server" OnCommand="ImageButtonEdit_Command" CommandArgument='<%# Eval("portalURL") %>' AlternateText='<%# Resx.Photo %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
</asp:Content>
