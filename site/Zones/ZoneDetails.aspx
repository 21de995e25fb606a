<%@ Page Language="C#" AutoEventWireup="true" Inherits="ZoneDetails" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAdd_Click" />
    <dx:ASPxLabel ID="ASPxLabelName" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDep" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="CostCentersTasks" />
    <dx:ASPxLabel ID="ASPxLabelDirector" runat="server" />
    <uc:SelectionTree ID="SelectionTree1" runat="server" Type="DepartmentsEmployees" AllowFocusedNode="true" />
    <dx:ASPxLabel ID="ASPxLabelStartHour" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditStartHour" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEndHour" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditEndHour" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxActive" runat="server" />
    <%-- The zone's area, where the map's service is outside: its shapes listed, and a shape entered by hand as one "lat, lng" point a line
         (a circle: its centre and a radius). AddPolygons / DeletePolygons keep them in the session list that Save writes. --%>
    <div>
        <ul id="zoneShapes"></ul>
        <label for="zonePoints"><%: Resx.Coordinates %></label>
        <textarea id="zonePoints" rows="4" cols="40"></textarea>
        <input id="zoneRadius" type="number" min="0" />
        <button type="button" onclick="addShape()"><%: Resx.Add %></button>
    </div>
    <script>
        var zoneShapes = <%= string.IsNullOrEmpty(poligonosJson) ? "[]" : poligonosJson %>;
        function zoneCall(method, args) {
            return fetch('ZoneDetails.aspx/' + method, { method: 'POST', headers: { 'Content-Type': 'application/json; charset=utf-8' }, body: JSON.stringify(args) });
        }
        function point(text) { var p = text.split(','); return { lat: parseFloat(p[0]), lng: parseFloat(p[1]) }; }
        function updateCoordinates() {
            var list = document.getElementById('zoneShapes');
            list.innerHTML = '';
            zoneShapes.forEach(function (shape, i) {
                var item = document.createElement('li');
                item.textContent = shape.coordinates.map(function (c) { return c.coordinates; }).join(' | ') + (shape.type === 'circle' ? ' (' + shape.radius + ')' : '') + ' ';
                var remove = document.createElement('button');
                remove.type = 'button';
                remove.textContent = '<%= HttpUtility.JavaScriptStringEncode(Resx.Delete) %>';
                remove.onclick = function () {
                    var points = shape.coordinates.map(function (c) { return point(c.coordinates); });
                    zoneCall('DeletePolygons', shape.type === 'circle' ? { coords: points[0], radius: shape.radius } : { coords: [points], radius: null })
                        .then(function () { zoneShapes.splice(i, 1); updateCoordinates(); });
                };
                item.appendChild(remove);
                list.appendChild(item);
            });
        }
        function addShape() {
            var lines = document.getElementById('zonePoints').value.split('\n').map(function (l) { return l.trim(); }).filter(function (l) { return l !== ''; });
            var radius = document.getElementById('zoneRadius').value;
            if (lines.length === 0 || lines.some(function (l) { return !/^-?\d+(\.\d+)?\s*,\s*-?\d+(\.\d+)?$/.test(l); })) { alert('<%= HttpUtility.JavaScriptStringEncode(textWarning) %>'); return; }
            var points = lines.map(point);
            var shape = radius !== ''
                ? { type: 'circle', radius: radius, coordinates: [{ coordinates: points[0].lat + ', ' + points[0].lng }] }
                : { type: 'polygon', coordinates: points.map(function (p) { return { coordinates: p.lat + ', ' + p.lng }; }) };
            zoneCall('AddPolygons', radius !== '' ? { coords: null, latLong: points[0], radius: radius } : { coords: [points], latLong: null, radius: null })
                .then(function () { zoneShapes.push(shape); document.getElementById('zonePoints').value = ''; updateCoordinates(); });
        }
        document.addEventListener('DOMContentLoaded', updateCoordinates);
    </script>
</asp:Content>
