<%@ Page Language="C#" AutoEventWireup="true" Inherits="WorkFlow_FormNewAbsences" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonCancel_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxLabel ID="ASPxLabelDep" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMotivo" runat="server" OnSelectedIndexChanged="ASPxComboBox1_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabel5" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" OnDateChanged="ASPxDateEdit1_DateChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" OnDateChanged="ASPxDateEdit2_DateChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelBreakStart" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditStart" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelBreakEnd" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditEnd" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel4" runat="server" />
    <dx:ASPxMemo ID="ASPxMemoObservacoes" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel7" runat="server" />
    <dx:ASPxMemo ID="ASPxMemoJustificacao" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <dx:ASPxTextBox ID="ASPxLabelNumberDay" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnRowDeleting="ASPxGridView1_RowDeleting"><Columns><dx:GridViewDataTextColumn FieldName="justificationName" Name="justificationName"><DataItemTemplate><asp:ImageButton ID="ImageButtonDownload" runat="server" OnCommand="ImageButtonDownload_Command" CommandArgument='<%# Eval("justificationName") %>' AlternateText='<%# Resx.Download %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewCommandColumn><CustomButtons><dx:GridViewCommandColumnCustomButton ID="deleteButton" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn></Columns></dx:ASPxGridView>
    <dx:ASPxUploadControl ID="UploadControl" runat="server" OnFileUploadComplete="UploadFile" />
</asp:Content>
