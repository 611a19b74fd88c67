// The site's modal forms.
// A [data-toggle="ajax-modal"] link or button loads the partial at its data-url (or href) into
// #modal-placeholder and shows the .modal in it. A [data-save] button in that modal (or the form's
// own submit) posts the modal's form back by ajax; the answer's .modal-body replaces the old one.
// When the answer has no validation errors, the modal closes, the page's tables reload and the
// TempData "notification" is shown (BaseController.Notification); data-save="modalNoMsg" skips
// the message. An answer that is a redirect (e.g. after changing the work place) is followed.
if ($.fn.bootstrapTable)
    $.fn.bootstrapTable.defaults.iconsPrefix = 'fa'; // the views use Font Awesome

// An amount with thousands separators; the compiled InsuranceDemands tables (_Table, _TableGroup)
// call it for their amount columns and detail rows.
function numberWithCommas(value) {
    if (value === undefined || value === null)
        return '';
    var parts = String(value).split('.');
    parts[0] = parts[0].replace(/\B(?=(\d{3})+(?!\d))/g, ',');
    return parts.join('.');
}

$(function () {
    var placeholder = $('#modal-placeholder');
    if (!placeholder.length)
        placeholder = $('<div id="modal-placeholder"></div>').appendTo('body');
    var ajaxHeaders = { 'X-Requested-With': 'XMLHttpRequest' };

    $(document).on('click', '[data-toggle="ajax-modal"]', function (event) {
        event.preventDefault();
        fetch($(this).data('url') || $(this).attr('href'), { headers: ajaxHeaders }).then(function (response) {
            if (response.redirected)
                return void (window.location.href = response.url);
            return response.text().then(function (html) {
                placeholder.html(html);
                var modal = placeholder.find('.modal').first();
                modal.one('shown.bs.modal', function () { modal.data('shown', true); });
                bootstrap.Modal.getOrCreateInstance(modal[0]).show();
            });
        });
    });

    function save(modal, showMessage) {
        var form = modal.find('form')[0];
        fetch(form.action, { method: 'POST', body: new FormData(form), headers: ajaxHeaders }).then(function (response) {
            if (response.redirected)
                return void (window.location.href = response.url);
            return response.text().then(function (html) {
                var body = $('<div>').append($.parseHTML(html, document, true)).find('.modal-body').first();
                modal.find('.modal-body').first().replaceWith(body);
                var isValid = body.find('[name="IsValid"]');
                if (isValid.length ? isValid.val() !== 'True' : body.find('.validation-summary-errors, .field-validation-error').length)
                    return;
                // A modal still fading in ignores hide(): close it once it is shown.
                var close = function () { bootstrap.Modal.getOrCreateInstance(modal[0]).hide(); };
                modal.data('shown') ? close() : modal.one('shown.bs.modal', close);
                $('table').each(function () {
                    if ($(this).data('bootstrap.table'))
                        $(this).bootstrapTable('refresh');
                });
                if (showMessage)
                    showNotification();
            });
        });
    }

    placeholder.on('click', '[data-save]', function (event) {
        event.preventDefault();
        save($(this).closest('.modal'), $(this).data('save') !== 'modalNoMsg');
    });
    placeholder.on('submit', 'form', function (event) {
        event.preventDefault();
        save($(this).closest('.modal'), true);
    });

    function showNotification() {
        fetch('/Base/Notification', { headers: ajaxHeaders }).then(function (response) {
            return response.ok ? response.text() : '';
        }).then(function (text) {
            if (!text || text === '...')
                return;
            $('<div class="alert alert-success alert-dismissible fade show" role="alert"></div>').text(text)
                .append('<button type="button" class="btn-close" data-bs-dismiss="alert"></button>')
                .appendTo($('#notification').length ? '#notification' : 'body');
        });
    }
});
