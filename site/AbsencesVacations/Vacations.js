// The year's vacations calendar (Vacations.aspx) as its code hands it over: each month's days stand in ASPxTextBoxMonthNVacations,
// one code a day ("c,c,…,": 1 free, 4 weekend, 8 holiday, 3 marked, 9 half marked, 2 approved, A half approved, B/C in approval,
// D/E approved at a lower level, Z absence), and whether a day may be changed in ASPxTextBoxMonthNCanInteract (1/0).
// A click on a day (the cell's setBKColorByName(row, column, action)) picks it; Mark, Mark half day, Deselect and Approve write
// their code into the picked days and paint them as the code paints those codes; Save posts the boxes.
(function () {
    function box(name) { return document.querySelector('[name$="$' + name + '"]'); }
    function cell(row, column) { return document.querySelectorAll('[id$="_ASPxGridViewScalesEdit"] tr[data-key]')[row].cells[column]; }
    var picked = [];

    window.setBKColorByName = function (row, column) {
        var canInteract = box('ASPxTextBoxMonth' + (row + 1) + 'CanInteract').value.split(',');
        if (column < 1 || canInteract[column - 1] !== '1') return;
        var at = picked.indexOf(row + ',' + column);
        if (at < 0) picked.push(row + ',' + column); else picked.splice(at, 1);
        cell(row, column).style.outline = at < 0 ? '2px solid' : '';
    };

    // The code's labels (LoadVacAndAbsToGrid) and back colours (HtmlDataCellPrepared, GetColorFromIndex); a marked day's text takes
    // the holiday text colour, as its " F…" label does there.
    var labels = { '3': 'FM', '9': 'FM2', '2': 'FA', 'A': 'FA2' };
    var colours = { '3': 'rgb(239,225,95)', '9': 'rgb(239,225,94)', '2': 'rgb(147,201,73)', 'A': 'rgb(147,201,73)' };

    // Gives each picked day the code the action makes of its own (or leaves it), then repaints it.
    function act(codeFor) {
        var year = +box('ASPxComboBoxYear').value;
        picked.forEach(function (key) {
            var row = +key.split(',')[0], column = +key.split(',')[1], month = box('ASPxTextBoxMonth' + (row + 1) + 'Vacations');
            var codes = month.value.split(','), code = codeFor(codes[column - 1], new Date(year, row, column).getDay() % 6 === 0);
            var td = cell(row, column);
            td.style.outline = '';
            if (!code) return;
            codes[column - 1] = code;
            month.value = codes.join(',');
            td.textContent = td.textContent.split(' ')[0] + (labels[code] ? ' ' + labels[code] : '');
            td.style.backgroundColor = colours[code] || (code === '4' ? box('ASPxTextBoxWeekendBackColor').value : '');
            td.style.color = colours[code] ? box('ASPxTextBoxHolidayTextColor').value : code === '4' ? box('ASPxTextBoxWeekendTextColor').value : '';
        });
        picked = [];
    }

    var actions = {
        // Mark and Mark half day book a free day, or turn a marked day into a whole or half one.
        ASPxButtonMarkVacations: function (code) { return /^[19]$/.test(code) && '3'; },
        ASPxButtonMarkHalfVacations: function (code) { return /^[13]$/.test(code) && '9'; },
        // Deselect frees a booked day (an approved one only where ASPxTextBoxDontAllowCancelApprovedVacations is not 1).
        ASPxButtonUnMarkVacations: function (code, weekend) {
            return (/^[39BCDE]$/.test(code) || /^[2A]$/.test(code) && box('ASPxTextBoxDontAllowCancelApprovedVacations').value !== '1') && (weekend ? '4' : '1');
        },
        // Approve approves a requested day, whole or half, unless the level box says the user is looking at their own (0).
        ASPxButtonApproveVacations: function (code) {
            return box('ASPxTextBoxNivel').value !== '0' && (/^[3BD]$/.test(code) ? '2' : /^[9CE]$/.test(code) && 'A');
        }
    };
    document.addEventListener('click', function (e) {
        var button = e.target.closest && e.target.closest('input[name]');
        var name = button && button.name.substring(button.name.lastIndexOf('$') + 1);
        if (actions[name]) act(actions[name]);
    });

    // A day others are off on, or that others approved, tells so on mouse-over (ShowAlertBox(html, type), the code's toast).
    window.ShowAlertBox = function (message, type) {
        Swal.fire({ toast: true, position: 'top-end', showConfirmButton: false, showCloseButton: true, timer: 50000, timerProgressBar: true, icon: type, html: message });
    };
})();
