<%@ Control Language="C#" AutoEventWireup="true" Inherits="GenericExport" %>
<asp:ImageButton ID="ImageButtonPDF" runat="server" OnClick="ImageButtonPDF_Click1" />
<asp:ImageButton ID="ImageButtonXLS" runat="server" OnClick="ImageButtonXLS_Click1" />
