<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.TaskManagement_SectorsDetails" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">

</asp:Content>
