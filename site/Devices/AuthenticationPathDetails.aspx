<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.Devices.AuthenticationPathDetails" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAdd_Click" />
    <dx:ASPxLabel ID="ASPxLabelName" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMovementsRules" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMovementsRules" runat="server" ValueField="Id" TextField="Name" ValueType="System.Int32" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxValidateEnable" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxValidateAptitudeExams" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxValidateIdentityTicketDate" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxValidateA1" runat="server" />
    <asp:Label ID="LabelDevices" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdAuthenticationPathDevices" OnRowInserting="ASPxGridView1_RowInserting" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowValidating="ASPxGridView1_RowValidating" OnInitNewRow="ASPxGridView1_InitNewRow"><Columns><dx:GridViewCommandColumn ShowNewButton="true" ShowEditButton="true" ShowSelectCheckbox="true"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="deleteDevice" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="OrderPath" /><dx:GridViewDataComboBoxColumn FieldName="IdDevices" Caption="<%$ Resx:Device %>"><PropertiesComboBox ValueField="IdDevices" TextField="Name" ValueType="System.Guid" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataComboBoxColumn FieldName="DeviceType" Caption="<%$ Resx:Type %>"><PropertiesComboBox ValueField="Id" TextField="Name" ValueType="System.Int32" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataComboBoxColumn FieldName="IdDevicesGranted"><PropertiesComboBox ValueField="IdDevices" TextField="Name" ValueType="System.Guid" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataTextColumn FieldName="RelayGranted" /><dx:GridViewDataTextColumn FieldName="RelayGrantedExit" /><dx:GridViewDataComboBoxColumn FieldName="IdDevicesDenied"><PropertiesComboBox ValueField="IdDevices" TextField="Name" ValueType="System.Guid" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataTextColumn FieldName="RelayDenied" /><dx:GridViewDataTextColumn FieldName="DevicesPair"><EditItemTemplate><dx:ASPxListBox ID="ASPxListBoxDevicesPair" runat="server" SelectionMode="CheckColumn" ValueField="IdDevices" TextField="Name" ValueType="System.Guid" OnInit="ASPxListBoxDevicesPair_Init" OnDataBound="ASPxListBoxDevicesPair_DataBound" /></EditItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn FieldName="DevicesExit"><EditItemTemplate><dx:ASPxListBox ID="ASPxListBoxDevicesExit" runat="server" SelectionMode="CheckColumn" ValueField="IdDevices" TextField="Name" ValueType="System.Guid" OnInit="ASPxListBoxDevicesExit_Init" OnDataBound="ASPxListBoxDevicesExit_DataBound" /></EditItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ASPxButtonDelete" runat="server" Text="<%$ Resx:Delete %>" OnClick="ASPxButtonDelete_Click" />
</asp:Content>
