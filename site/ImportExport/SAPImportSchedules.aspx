<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.ImportExport.SAPImportSchedules" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">

</asp:Content>
