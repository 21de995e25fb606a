<%@ Page Language="C#" AutoEventWireup="true" Inherits="Warnings_AddWarning" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel6" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="WarningsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxTitle" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel4" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditDatePublish" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxMemo ID="ASPxMemo1" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendEmail" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server"><Columns><dx:GridViewDataTextColumn FieldName="documentName" Name="documentName" /><dx:GridViewDataTextColumn FieldName="idWarningsDocuments" Name="Apagar"><DataItemTemplate><asp:ImageButton ID="ImageButtonDelete" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Delete %>' OnCommand="ImageButtonDelete_Command" CommandArgument='<%# Eval("idWarningsDocuments") %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn FieldName="idWarningsDocuments" Name="Download"><DataItemTemplate><asp:ImageButton ID="ImageButtonDownload" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Download %>' OnCommand="ImageButtonDownload_Command" CommandArgument='<%# Eval("idWarningsDocuments") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAddNewWarning_Click" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
    <dx:ASPxUploadControl ID="UploadControl" runat="server" OnFileUploadComplete="UploadControl_FileUploadComplete" />
</asp:Content>
