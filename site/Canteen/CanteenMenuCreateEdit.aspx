<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.Canteen.CanteenMenuCreateEdit" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAdd_Click" />
    <dx:ASPxLabel ID="ASPxLabelName" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelStartTime" runat="server" Text="<%$ Resx:StartTime %>" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditStartTime" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEndTime" runat="server" Text="<%$ Resx:EndTime %>" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditEndTime" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDayOfWeekUntilAllowReservation" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxDayOfWeekUntilAllowReservation" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxReservationsNeedToBeInWeekBefore" runat="server" Text="<%$ Resx:ReservationsUpToThePreviousWeek %>" />
    <dx:ASPxCheckBox ID="ASPxCheckonlyOnePlateType" runat="server" Text="<%$ Resx:OnlyAllowsYouToChooseOneDishOfEachType %>" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxallowSelectIndividualPlates" runat="server" Text="<%$ Resx:AllowYouToChooseDishesIndividually %>" />
    <dx:ASPxLabel ID="ASPxLabelMinNumberDaysToMakeReservation" runat="server" Text="<%$ Resx:BookingDays %>" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMinNumberDaysToMakeReservation" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMinNumberOfDaysToCancel" runat="server" Text="<%$ Resx:CancellationDays %>" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMinNumberOfDaysToCancel" runat="server" />
</asp:Content>
