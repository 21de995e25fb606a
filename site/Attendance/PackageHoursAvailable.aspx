<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.PackageHoursAvailable" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">

</asp:Content>
