<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.Temperature.DashTemperatureSource" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">

</asp:Content>
