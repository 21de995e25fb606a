// The home dashboards' client part (DashboardStack.aspx, DashboardAccess.aspx): calls the page's methods
// through the ScriptManager's PageMethods and shows each data source as a plain table or list under the
// page's own titles. The headings, column heads and texts are in the view; this only fills the rows.
var dash = {
    el: function (id) { return document.getElementById(id); },
    text: function (name) { return dash.el('dashboard').getAttribute('data-' + name); },
    employee: function () { return dash.el('dashEmployee').value || null; },
    month: function (id) { return dash.el(id).value + '-01'; },
    year: function (id) { return dash.el(id).value; },
    week: function () { var w = dash.el('dashWeek').value.split('-W'); return { year: w[0], week: String(+w[1]) }; },

    // A table's body rows: one per item, one cell per column (a field name or a function of the item).
    rows: function (id, items, columns) {
        var table = dash.el(id);
        while (table.rows.length > 1) table.deleteRow(1);
        if (!items || items.length === 0) { table.insertRow().insertCell().textContent = dash.text('nodata'); return; }
        items.forEach(function (item) {
            var row = table.insertRow();
            columns.forEach(function (c) {
                var v = typeof c === 'function' ? c(item, row) : item[c];
                if (v !== undefined) row.insertCell().textContent = v;
            });
        });
    },

    // A list: one line per item.
    list: function (id, items, line) {
        var ul = dash.el(id);
        ul.innerHTML = '';
        if (!items || items.length === 0) items = [null];
        items.forEach(function (item) { var li = document.createElement('li'); li.textContent = item === null ? dash.text('nodata') : line(item); ul.appendChild(li); });
    },

    // A button in a new cell of the row that calls the page method with the id, then shows the text of done.
    button: function (row, text, method, id, done) {
        var cell = row.insertCell(), b = document.createElement('input');
        b.type = 'button'; b.value = text;
        b.onclick = function () { PageMethods[method](id, function () { cell.textContent = done; }); };
        cell.appendChild(b);
    },

    percents: function (id, items) { dash.list(id, items, function (s) { return s.language + ': ' + s.percent; }); },

    monthlyResume: function (items) {
        dash.el('dashResumeMonthLabel').textContent = items.length ? items[0].monthLabel : '';
        dash.rows('dashMonthlyResume', items, ['title', 'hours', function (r) { return r.value + '%'; }]);
    },

    vacation: function (v) {
        dash.el('dashVacationLabel').textContent = v ? v.mainLabel + ': ' + v.mainValue + ' (' + v.subLabel + ') ' + v.period : '';
        dash.list('dashVacation', v && v.gauges, function (g) { return g.label + ': ' + g.value; });
    },

    weeklyReport: function (w) {
        dash.list('dashWeeklyReport', w && w.items, function (d) {
            return d.weekday + ' ' + d.date + ': ' + d.scheduleName + ' ' + d.scheduleHoursPrefix + ' ' + d.scheduleHoursBold + ' ' + d.pauseLabel + ' ' +
                d.pauses.map(function (p) { return p.pauseHoursPrefix + ' ' + p.pauseHoursBold; }).join(', ');
        });
    },

    performance: function (p) {
        dash.el('dashPerformanceLabel').textContent = p ? p.monthLabel : '';
        dash.list('dashPerformance', p && p.gauges, function (g) { return g.title + ': ' + g.value + '%'; });
        dash.el('dashPerformanceChartLabel').textContent = p ? p.chartTitle + ' ' + p.chartYear : '';
        dash.list('dashPerformanceChart', p && p.chartData, function (c) { return c.month + ': ' + c.value; });
    },

    warnings: function (items) {
        dash.rows('dashWarnings', items, ['publishDate', 'title', 'name', 'description', function (w, row) {
            var cell = row.insertCell();
            for (var i = 1; i <= 5; i++) {
                if (w['docs' + i + 'Visible'] !== 'visible') continue;
                var a = document.createElement('a'), id = w['idDoc' + i];
                a.href = w['url' + i]; a.textContent = w['doc' + i]; a.target = '_blank';
                if (id) a.onclick = function (id) { return function () { PageMethods.DocDownloadClicked(id); }; }(id);
                cell.appendChild(a);
                if (w['docs' + i + 'ReadedDisplay'] === 'none') continue;
                if (w['docs' + i + 'ReadedClass'] === 'DocConfirmRead') dash.button(row, w['docs' + i + 'ReadedText'], 'DocReadedClicked', id, dash.text('readed'));
                else row.insertCell().textContent = w['docs' + i + 'ReadedText'];
            }
            if (w.warningReadedDisplay === 'none') return;
            if (w.warningReadedClass === 'WarningConfirmRead') dash.button(row, w.warningReadedText, 'WarningReadedClicked', w.idEmployeeWarnings, dash.text('readed'));
            else row.insertCell().textContent = w.warningReadedText;
        }]);
    },

    mail: function (items) {
        dash.el('dashMailCount').textContent = items.length ? dash.text('read') + ': ' + items[0].readCount + ', ' + dash.text('forreading') + ': ' + items[0].unreadCount : '';
        dash.rows('dashMail', items, ['occurrenceDate', 'message', function (m, row) { dash.button(row, dash.text('approve'), 'MailApproveClicked', m.ID, dash.text('approved')); }]);
    },

    show: function (d) {
        if (!d) return;
        var employee = dash.el('dashEmployee');
        if (employee.options.length === 1)
            d.dataSourceDateTimeDropdown.forEach(function (e) { employee.add(new Option(e.Name, e.ID)); });
        dash.rows('dashMoviments', d.dataSourceMoviments, ['Name', function (m) { return m.MovimentDate + ' ' + m.MovimentHour; }, 'MovimentType', 'Device']);
        dash.monthlyResume(d.dataSourceMonthlyResume);
        dash.weeklyReport(d.dataSourceWeeklyReport);
        dash.vacation(d.dataSourceVacation);
        dash.rows('dashBirthdays', d.dataSourceBirthday, ['Name', 'MovimentDate', 'Age']);
        dash.percents('dashStatistics', d.dataSourceStatistics);
        dash.performance(d.dataSourcePerformanceIndicators);
        dash.warnings(d.dataSourceWarnings);
        dash.mail(d.dataSourceMail);
        dash.rows('dashComms', d.dataSourceComms, ['name', 'description', 'reqDate', 'conclusionDate']);
        dash.rows('dashDevices', d.dataSourceDevices, ['name', 'date', 'ip']);
        dash.rows('dashExceptions', d.dataSourceExceptions, ['user', 'date', 'description']);
        dash.percents('dashOccupationDevice', d.dataSourceOccupationDevice);
        dash.rows('dashAudit', d.dataSourceAudit, ['description', 'date', 'user', 'app']);
        dash.percents('dashOccupationZones', d.dataSourceOccupationZones);
        dash.rows('dashContingents', d.dataSourceContingents, ['name', 'startDate', 'endDate', 'balance', 'balanceUsed']);
    },

    load: function () {
        var w = dash.week();
        PageMethods.GetDashboardData(dash.month('dashResumeMonth'), dash.year('dashVacationYear'), w.week, w.year,
            dash.month('dashPerformanceMonth'), dash.year('dashPerformanceYear'), dash.employee(), dash.show);
    },

    start: function () {
        var now = new Date(), month = now.getFullYear() + '-' + ('0' + (now.getMonth() + 1)).slice(-2);
        // ISO week of today: the Thursday of this week decides the year.
        var t = new Date(Date.UTC(now.getFullYear(), now.getMonth(), now.getDate()));
        t.setUTCDate(t.getUTCDate() + 4 - (t.getUTCDay() || 7));
        var week = Math.ceil(((t - Date.UTC(t.getUTCFullYear(), 0, 1)) / 86400000 + 1) / 7);
        dash.el('dashResumeMonth').value = dash.el('dashPerformanceMonth').value = month;
        dash.el('dashVacationYear').value = dash.el('dashPerformanceYear').value = now.getFullYear();
        dash.el('dashWeek').value = t.getUTCFullYear() + '-W' + ('0' + week).slice(-2);

        var news = dash.el('dashNews');
        news.textContent = news.textContent.replace('{0}', document.querySelectorAll('.news_item').length);
        dash.el('dashEmployee').onchange = dash.load;
        dash.el('dashResumeMonth').onchange = function () { PageMethods.GetMonthlyResumeData(dash.month('dashResumeMonth'), function (r) { dash.monthlyResume(r.dataSourceMonthlyResume); }); };
        dash.el('dashVacationYear').onchange = function () { PageMethods.GetVacationData(dash.year('dashVacationYear'), function (r) { dash.vacation(r.dataSourceVacation); }); };
        dash.el('dashWeek').onchange = function () { var w = dash.week(); PageMethods.GetWeeklyReportData(w.week, w.year, function (r) { dash.weeklyReport(r.dataSourceWeeklyReport); }); };
        dash.el('dashPerformanceMonth').onchange = dash.el('dashPerformanceYear').onchange = function () {
            PageMethods.GetPerformanceIndicatorsData(dash.month('dashPerformanceMonth'), dash.year('dashPerformanceYear'), function (r) { dash.performance(r.dataSourcePerformanceIndicators); });
        };
        dash.load();
    }
};
window.addEventListener('load', dash.start);
