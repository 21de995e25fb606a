<%@ Page Language="C#" AutoEventWireup="true" Inherits="PanelAddAbsences" MasterPageFile="~/MasterPages/Popups.master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxLabel ID="ASPxLabelEmployees" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabelDateStart" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelStartHour" runat="server" Text="<%$ Resx:StartTime %>" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditStartHour" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelReason" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMotivo" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDateEnd" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEndHour" runat="server" Text="<%$ Resx:EndTime %>" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditEndHour" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDaysFollow" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDescription" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxDescription" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelFilePath" runat="server" />
    <asp:Button ID="ButtonUploadDocument" runat="server" Text="<%$ Resx:Load %>" OnClick="UploadFileDocument" />
    <asp:FileUpload ID="FileUploadDocument" runat="server" />
    <script src="../Content/upload.js"></script>
    <asp:Label ID="Label1" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxDocFile" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAdd_Click" />
</asp:Content>
