<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.Employees.PanelMakeMovement" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <input type="hidden" id="Hidden1" runat="server" />
    <input type="hidden" id="Hidden2" runat="server" />
    <input type="hidden" id="Hidden3" runat="server" />
    <input type="hidden" id="Hidden4" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendPosition" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelWorkCode" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxWorkCode" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelJustification" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMovimentsReasons" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelObservations" runat="server" />
    <dx:ASPxMemo ID="ASPxMemoJustification" runat="server" />
    <button type="button" onclick="makeMovement('EntryWork')"><%= time.track.logic.Resources.Localization.Resx.EntryWork %></button>
    <button type="button" onclick="makeMovement('BreakExit')"><%= time.track.logic.Resources.Localization.Resx.ExitToPause %></button>
    <button type="button" onclick="makeMovement('BreakEntry')"><%= time.track.logic.Resources.Localization.Resx.EntryBreak %></button>
    <button type="button" onclick="makeMovement('ExitWork')"><%= time.track.logic.Resources.Localization.Resx.ExitWork %></button>
    <script>
        var movementMessages = {
            SuccessAddMoviment: '<%= HttpUtility.JavaScriptStringEncode(stringSuccessAddMoviment) %>', ErrorAddMoviment: '<%= HttpUtility.JavaScriptStringEncode(stringErrorAddMoviment) %>', NotInZone: '<%= HttpUtility.JavaScriptStringEncode(stringNotInZone) %>',
            AlreadyHaveMovimentInTolerance: '<%= HttpUtility.JavaScriptStringEncode(stringAlreadyHaveMovimentInTolerance) %>', NotAllowPortalMovement: '<%= HttpUtility.JavaScriptStringEncode(stringNotAllowPortalMovement) %>',
            TaskNotInZone: '<%= HttpUtility.JavaScriptStringEncode(stringTaskNotInZone) %>', ErrorLimitMovements: '<%= HttpUtility.JavaScriptStringEncode(stringErrorLimitMovements) %>',
            ItIsNotAllowedToMakeMovementsInThisAreaAtThisTime: '<%= HttpUtility.JavaScriptStringEncode(stringErrorItIsNotAllowedToMakeMovementsInThisAreaAtThisTime) %>'
        };
        function field(name) { return document.getElementsByName(name)[0]; }
        // Calls the page method (EntryWork, ExitWork, BreakEntry, BreakExit) with the position when it is to be sent.
        function makeMovement(method) {
            var send = field('<%= ASPxCheckBoxSendPosition.UniqueID %>').checked;
            var post = function (latitude, longitude) {
                var request = new XMLHttpRequest();
                request.open('POST', 'PanelMakeMovement.aspx/' + method);
                request.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
                request.onload = function () { var result = JSON.parse(request.responseText).d; alert(movementMessages[result] || result); };
                request.send(JSON.stringify({
                    latitude: String(latitude), longitude: String(longitude), checkedValue: String(send),
                    workCodeIndex: field('<%= ASPxComboBoxWorkCode.UniqueID %>').value || '0',
                    justification: field('<%= ASPxMemoJustification.UniqueID %>').value || field('<%= ASPxComboBoxMovimentsReasons.UniqueID %>').value
                }));
            };
            if (send && navigator.geolocation)
                navigator.geolocation.getCurrentPosition(function (p) { post(p.coords.latitude, p.coords.longitude); }, function () { post(0, 0); });
            else
                post(0, 0);
        }
    </script>
</asp:Content>
