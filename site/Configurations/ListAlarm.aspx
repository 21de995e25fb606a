<%@ Page Language="C#" AutoEventWireup="true" Inherits="ListAlarm" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdAlarm" OnRowDeleting="ASPxGridView1_RowDeleting"><Columns><dx:GridViewDataTextColumn FieldName="Name" /><dx:GridViewDataTextColumn FieldName="Time" /><dx:GridViewCommandColumn Name="buttons" ShowDeleteButton="true"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="seeButton" /><dx:GridViewCommandColumnCustomButton ID="gridEditButton" /><dx:GridViewCommandColumnCustomButton ID="deleteButton" /></CustomButtons></dx:GridViewCommandColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
