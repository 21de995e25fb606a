<%@ Control Language="C#" AutoEventWireup="true" Inherits="GenericExport" %>
<asp:ImageButton ID="ImageButtonPDF" runat="server" AlternateText="<%$ Resx:ExportPdf %>" OnClick="ImageButtonPDF_Click1" />
<asp:ImageButton ID="ImageButtonXLS" runat="server" AlternateText="<%$ Resx:ExcelFile %>" OnClick="ImageButtonXLS_Click1" />
