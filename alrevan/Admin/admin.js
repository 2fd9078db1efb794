/* Admin messages: Utils.ShowInfo, ShowError and ShowAlert call $.Msg.info, $.Msg.error and $.Msg.alert.
   The calls run inside the form, before the page is parsed, so messages are shown once it is loaded. */
var $ = window.$ || {};
$.Msg = (function () {
    function show(type, html) {
        function put() {
            var box = document.getElementById('msg') || document.body;
            var p = document.createElement('p');
            p.className = 'msg-' + type;
            p.innerHTML = html;
            box.appendChild(p);
        }
        if (document.readyState === 'loading') document.addEventListener('DOMContentLoaded', put);
        else put();
    }
    return {
        info: function (s) { show('info', s); },
        error: function (s) { show('error', s); },
        alert: function (s) { window.alert(s); }
    };
})();
