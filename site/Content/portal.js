// The client side the masters share: a grid's row edit button opens the grid's cpEditRedirectUrl with the
// row's key and its row delete button deletes the row, a grid's cpRedirectUrl / cpAlertMessage (set by a server-side button) is followed or shown,
// and the master's chat panel talks to Chat/ChatService.asmx (no push: the panel reloads on each action): the user's conversations
// with their unread counts, a private one with a contact, and a group made of ticked contacts, whose participants are ticked when it is open.
(function () {
    var chatService = new URL('../Chat/ChatService.asmx/', document.currentScript.src).href;

    // The stand-in grid renders JSProperties as data- attributes and each row's key as data-key.
    document.addEventListener('click', function (e) {
        var button = e.target.closest && e.target.closest('a[data-button-id]');
        if (!button) return;
        // A row's delete button (deleteButton …, shown or hidden by the user's delete function) deletes its row as the grid's own Delete does.
        if (/^delete/.test(button.getAttribute('data-button-id'))) {
            e.preventDefault();
            window.location = button.href.replace(/Custom:(\d+):\w+/, 'Delete:$1');
            return;
        }
        var grid = button.closest('[data-cp-edit-redirect-url]');
        var row = button.closest('tr[data-key]');
        if (!grid || !row || !/^(editButton|gridEditButton|seeButton)$/.test(button.getAttribute('data-button-id'))) return;
        e.preventDefault();
        window.location = grid.getAttribute('data-cp-edit-redirect-url') + encodeURIComponent(row.getAttribute('data-key'));
    });

    document.addEventListener('DOMContentLoaded', function () {
        document.querySelectorAll('[data-cp-alert-message]').forEach(function (grid) {
            Swal.fire({ icon: (grid.getAttribute('data-cp-alert-type') || 'info').toLowerCase(), title: grid.getAttribute('data-cp-alert-message') });
        });
        var redirect = document.querySelector('[data-cp-redirect-url]');
        if (redirect) window.location = redirect.getAttribute('data-cp-redirect-url');
        if (window.portalMaster && portalMaster.chatEnabled && document.getElementById('chatPanel')) chat();
    });

    function call(method, args) {
        return fetch(chatService + method, {
            method: 'POST', credentials: 'same-origin',
            headers: { 'Content-Type': 'application/json; charset=utf-8' },
            body: JSON.stringify(args || {})
        }).then(function (r) { return r.json(); }).then(function (j) { return j.d; });
    }

    function chat() {
        var contacts = document.getElementById('chatContacts'), messages = document.getElementById('chatMessages'),
            text = document.getElementById('chatText'), unread = document.getElementById('chatUnreadCount'), conversationId = '',
            conversations = document.getElementById('chatConversations'), people = document.getElementById('chatPeople'),
            groupName = document.getElementById('chatGroupName'), group = false, employees = JSON.parse(portalMaster.employeesJson || '[]');
        unread.textContent = portalMaster.unreadChatMessagesCount;
        employees.forEach(function (employee) {
            contacts.add(new Option(employee.name + (employee.department ? ' (' + employee.department + ')' : ''), employee.id));
        });
        tick([]);
        showConversations();

        function showConversations() {
            return call('GetUserConversations').then(function (found) {
                unread.textContent = found.reduce(function (n, c) { return n + c.Unread; }, 0);
                conversations.textContent = '';
                found.forEach(function (c) {
                    var button = document.createElement('button');
                    button.type = 'button';
                    button.textContent = c.Name + ' (' + c.Unread + ')';
                    button.addEventListener('click', function () { contacts.value = ''; open(c.Id, c.IsGroup, c.Name); });
                    conversations.appendChild(button);
                });
            });
        }

        // A group's participants (who need not be among the contacts) ticked, then the other contacts.
        function tick(participants) {
            var ids = participants.map(function (p) { return p.Id; });
            people.textContent = '';
            var others = employees.filter(function (e) { return ids.indexOf(e.id) < 0; });
            participants.map(function (p) { return { id: p.Id, name: p.Name }; }).concat(others).forEach(function (person) {
                var label = document.createElement('label'), box = document.createElement('input');
                box.type = 'checkbox';
                box.value = person.id;
                box.checked = ids.indexOf(person.id) >= 0;
                label.appendChild(box);
                label.appendChild(document.createTextNode(person.name + ' '));
                people.appendChild(label);
            });
        }

        function ticked() {
            return Array.prototype.map.call(people.querySelectorAll('input:checked'), function (box) { return box.value; });
        }

        function open(id, isGroup, name) {
            conversationId = id;
            group = isGroup;
            groupName.value = isGroup ? name : '';
            load();
            if (isGroup) call('GetConversationParticipants', { conversationId: id }).then(tick); else tick([]);
        }

        function load() {
            call('GetConversationMessages', { conversationId: conversationId, offset: 0, pageSize: 50 }).then(function (list) {
                messages.textContent = '';
                list.forEach(function (m) {
                    var line = document.createElement('div');
                    line.textContent = new Date(parseInt(m.SendDate.substr(6))).toLocaleString() + ' ' + m.SenderName + ': ' + m.Content;
                    messages.appendChild(line);
                });
                return showConversations();
            });
        }

        contacts.addEventListener('change', function () {
            conversationId = '';
            messages.textContent = '';
            if (contacts.value) call('FindOrCreatePrivateConversation', { employeeId: contacts.value }).then(function (id) { open(id, false, ''); });
        });
        document.getElementById('chatSend').addEventListener('click', function () {
            if (!conversationId || !text.value.trim()) return;
            call('SendMessage', { conversationId: conversationId, messageText: text.value, attachmentIds: [] }).then(function (sent) {
                if (sent) text.value = '';
                load();
            });
        });
        // Enter in the name box would post the page's form.
        groupName.addEventListener('keydown', function (e) { if (e.key === 'Enter') e.preventDefault(); });
        document.getElementById('chatGroupNew').addEventListener('click', function () {
            call('CreateGroupConversation', { groupName: groupName.value, employeeIds: ticked() }).then(function (id) {
                if (id) open(id, true, groupName.value);
            });
        });
        document.getElementById('chatGroupSave').addEventListener('click', function () {
            if (!group) return;
            call('UpdateConversationParticipants', { conversationId: conversationId, groupName: groupName.value, employeeIds: ticked() }).then(function () {
                open(conversationId, true, groupName.value);
            });
        });
    }
})();
