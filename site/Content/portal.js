// The client side the masters share: a grid's row edit button opens the grid's cpEditRedirectUrl with the
// row's key and its row delete button deletes the row, a grid's cpRedirectUrl / cpAlertMessage (set by a server-side button) is followed or shown,
// and the master's chat panel talks to Chat/ChatService.asmx (no push: the panel reloads on each action).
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
            text = document.getElementById('chatText'), unread = document.getElementById('chatUnreadCount'), conversationId = '';
        unread.textContent = portalMaster.unreadChatMessagesCount;
        JSON.parse(portalMaster.employeesJson || '[]').forEach(function (employee) {
            contacts.add(new Option(employee.name + (employee.department ? ' (' + employee.department + ')' : ''), employee.id));
        });

        function load() {
            call('GetConversationMessages', { conversationId: conversationId, offset: 0, pageSize: 50 }).then(function (list) {
                messages.textContent = '';
                list.forEach(function (m) {
                    var line = document.createElement('div');
                    line.textContent = new Date(parseInt(m.SendDate.substr(6))).toLocaleString() + ' ' + m.SenderName + ': ' + m.Content;
                    messages.appendChild(line);
                });
                return call('GetUserConversations');
            }).then(function (conversations) {
                unread.textContent = conversations.reduce(function (n, c) { return n + c.Unread; }, 0);
            });
        }

        contacts.addEventListener('change', function () {
            conversationId = '';
            messages.textContent = '';
            if (contacts.value) call('FindOrCreatePrivateConversation', { employeeId: contacts.value }).then(function (id) { conversationId = id; load(); });
        });
        document.getElementById('chatSend').addEventListener('click', function () {
            if (!conversationId || !text.value.trim()) return;
            call('SendMessage', { conversationId: conversationId, messageText: text.value, attachmentIds: [] }).then(function (sent) {
                if (sent) text.value = '';
                load();
            });
        });
    }
})();
