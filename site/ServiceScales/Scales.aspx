<%@ Page Language="C#" AutoEventWireup="true" Inherits="ServiceScales_Scales" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxScalesServices" runat="server" OnSelectedIndexChanged="ASPxComboBoxScalesServices_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelStartDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" OnValueChanged="ASPxDateEditStartDate_ValueChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelEndDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" OnValueChanged="ASPxDateEditEndDate_ValueChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowDetails" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAllowMoreOneMonth" runat="server" />
    <dx:ASPxButton ID="ASPxButtonClearSchedule" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule1" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule2" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule3" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule4" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule5" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule6" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule7" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule8" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule9" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule10" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule11" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule12" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule13" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule14" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule15" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule16" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule17" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule18" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule19" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule20" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule21" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule22" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule23" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule24" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule25" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule26" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule27" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule28" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule29" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule30" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule31" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule32" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule33" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule34" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule35" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule36" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule37" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule38" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule39" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSchedule40" runat="server" />
    <dx:ASPxGridView ID="ASPxGridViewScales" runat="server" KeyFieldName="idEmployees" OnHtmlDataCellPrepared="ASPxGridViewScales_HtmlDataCellPrepared" OnClientLayout="ASPxGridViewScales_ClientLayout"><Columns><dx:GridViewDataTextColumn FieldName="idEmployees" Visible="false" /><dx:GridViewDataTextColumn FieldName="idSchedules" Visible="false" /><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="day1" /><dx:GridViewDataTextColumn FieldName="day2" /><dx:GridViewDataTextColumn FieldName="day3" /><dx:GridViewDataTextColumn FieldName="day4" /><dx:GridViewDataTextColumn FieldName="day5" /><dx:GridViewDataTextColumn FieldName="day6" /><dx:GridViewDataTextColumn FieldName="day7" /><dx:GridViewDataTextColumn FieldName="day8" /><dx:GridViewDataTextColumn FieldName="day9" /><dx:GridViewDataTextColumn FieldName="day10" /><dx:GridViewDataTextColumn FieldName="day11" /><dx:GridViewDataTextColumn FieldName="day12" /><dx:GridViewDataTextColumn FieldName="day13" /><dx:GridViewDataTextColumn FieldName="day14" /><dx:GridViewDataTextColumn FieldName="day15" /><dx:GridViewDataTextColumn FieldName="day16" /><dx:GridViewDataTextColumn FieldName="day17" /><dx:GridViewDataTextColumn FieldName="day18" /><dx:GridViewDataTextColumn FieldName="day19" /><dx:GridViewDataTextColumn FieldName="day20" /><dx:GridViewDataTextColumn FieldName="day21" /><dx:GridViewDataTextColumn FieldName="day22" /><dx:GridViewDataTextColumn FieldName="day23" /><dx:GridViewDataTextColumn FieldName="day24" /><dx:GridViewDataTextColumn FieldName="day25" /><dx:GridViewDataTextColumn FieldName="day26" /><dx:GridViewDataTextColumn FieldName="day27" /><dx:GridViewDataTextColumn FieldName="day28" /><dx:GridViewDataTextColumn FieldName="day29" /><dx:GridViewDataTextColumn FieldName="day30" /><dx:GridViewDataTextColumn FieldName="day31" /><dx:GridViewDataTextColumn FieldName="day32" /><dx:GridViewDataTextColumn FieldName="day33" /><dx:GridViewDataTextColumn FieldName="day34" /><dx:GridViewDataTextColumn FieldName="day35" /><dx:GridViewDataTextColumn FieldName="day36" /><dx:GridViewDataTextColumn FieldName="day37" /><dx:GridViewDataTextColumn FieldName="day38" /><dx:GridViewDataTextColumn FieldName="day39" /><dx:GridViewDataTextColumn FieldName="day40" /><dx:GridViewDataTextColumn FieldName="day41" /><dx:GridViewDataTextColumn FieldName="day42" /><dx:GridViewDataTextColumn FieldName="day43" /><dx:GridViewDataTextColumn FieldName="day44" /><dx:GridViewDataTextColumn FieldName="day45" /><dx:GridViewDataTextColumn FieldName="day46" /><dx:GridViewDataTextColumn FieldName="day47" /><dx:GridViewDataTextColumn FieldName="day48" /><dx:GridViewDataTextColumn FieldName="day49" /><dx:GridViewDataTextColumn FieldName="day50" /><dx:GridViewDataTextColumn FieldName="day51" /><dx:GridViewDataTextColumn FieldName="day52" /><dx:GridViewDataTextColumn FieldName="day53" /><dx:GridViewDataTextColumn FieldName="day54" /><dx:GridViewDataTextColumn FieldName="day55" /><dx:GridViewDataTextColumn FieldName="day56" /><dx:GridViewDataTextColumn FieldName="day57" /><dx:GridViewDataTextColumn FieldName="day58" /><dx:GridViewDataTextColumn FieldName="day59" /><dx:GridViewDataTextColumn FieldName="day60" /><dx:GridViewDataTextColumn FieldName="day61" /><dx:GridViewDataTextColumn FieldName="day62" /></Columns></dx:ASPxGridView>
    <dx:ASPxLabel ID="ASPxLabel9" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel22" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel10" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel21" runat="server" />
    <div id="divRule1" runat="server"></div>
    <div id="space1" runat="server"></div>
    <div id="divRule2" runat="server"></div>
    <div id="space2" runat="server"></div>
    <div id="divRule3" runat="server"></div>
    <div id="space3" runat="server"></div>
    <div id="divRule4" runat="server"></div>
    <div id="space4" runat="server"></div>
    <div id="divRule5" runat="server"></div>
    <div id="space5" runat="server"></div>
    <div id="divRule6" runat="server"></div>
    <div id="space6" runat="server"></div>
    <div id="divRule7" runat="server"></div>
    <div id="space7" runat="server"></div>
    <div id="divRule8" runat="server"></div>
    <div id="space8" runat="server"></div>
    <div id="divRule9" runat="server"></div>
    <div id="space9" runat="server"></div>
    <div id="divRule10" runat="server"></div>
    <div id="space10" runat="server"></div>
    <dx:ASPxGridViewExporter ID="ASPxGridViewExporter1" runat="server" OnRenderBrick="ASPxGridViewExporter1_RenderBrick" />
    <asp:ImageButton ID="ASPxButtonExportExcel" runat="server" AlternateText="<%$ Resx:Export %>" OnClick="ASPxButtonExportExcel_Click" />
    <dx:ASPxComboBox ID="ASPxComboBoxShifts" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule1" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule2" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule3" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule4" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule5" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule6" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule7" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule8" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule9" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule10" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule11" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule12" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule13" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule14" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule15" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule16" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule17" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule18" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule19" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule20" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule21" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule22" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule23" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule24" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule25" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule26" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule27" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule28" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule29" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule30" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule31" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule32" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule33" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule34" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule35" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule36" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule37" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule38" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule39" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxSchedule40" runat="server" />
    <script>
        // A schedule button (its ID carries the schedule's id) or the clear button (-1, as the shifts list has it) picks what a click on a day gives;
        // the day's cell (setBKColorByName(row, column), written by the page's code) then hands row and column to SetScaleFromEmployeeDate, and the grid is consulted again.
        var chosenSchedule = null;
        document.addEventListener('click', function (e) {
            var button = e.target.closest('input[name*="simpleButton "], input[name$="ASPxButtonClearSchedule"]');
            if (!button) return;
            e.preventDefault();
            chosenSchedule = /ASPxButtonClearSchedule$/.test(button.name) ? '-1' : button.name.substring(button.name.lastIndexOf('simpleButton ') + 13);
        });
        function setBKColorByName(row, column) {
            if (chosenSchedule === null) return;
            fetch('Scales.aspx/SetScaleFromEmployeeDate', { method: 'POST', headers: { 'Content-Type': 'application/json; charset=utf-8' }, body: JSON.stringify({ indexRow: String(row), indexColumn: String(column), idSchedules: chosenSchedule }) })
                .then(function (r) { return r.json(); })
                .then(function () { document.querySelector('[name$="ASPxButtonConsult"]').click(); });
        }
    </script>
</asp:Content>
