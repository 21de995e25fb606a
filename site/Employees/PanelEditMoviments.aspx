<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.Employees.PanelEditMoviments" MasterPageFile="~/MasterPages/Popups.master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="idMoviments"><Columns><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataDateColumn FieldName="date" Name="date" /><dx:GridViewDataTextColumn FieldName="mtName" Name="mtName" /><dx:GridViewDataTextColumn FieldName="workCode" Name="workCode" /><dx:GridViewDataTextColumn Name="edit"><DataItemTemplate><asp:ImageButton ID="ImageButtonEdit" runat="server" AlternateText='<%# Resx.Edit %>' OnCommand="ImageButtonEdit_Command" CommandArgument='<%# Eval("idMoviments") %>' /><asp:ImageButton ID="ImageButtonDelete" runat="server" AlternateText='<%# Resx.Delete %>' OnCommand="ImageButtonDelete_Command" CommandArgument='<%# Eval("idMoviments") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <dx:ASPxLabel ID="ASPxLabelEmployee" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEmployeeName" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDateText" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTime1" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelType1" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxType1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelWorkCode" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxWorkCode" runat="server" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
</asp:Content>
