#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq.Expressions;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc.Razor;
    using global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.TagHelpers;
    using global::Microsoft.AspNetCore.Razor.TagHelpers;
    using global::Entities.HIS;
    using global::ViewModels.HIS;
    using global::WebAppHis.TagHelpers;

    internal sealed partial class Areas_HIS_Views_OutPAdmission__CreateAdmission : RazorPage<AdmissionViewModel>
    {
        /// <summary>
        /// Each tag's unique id is this prefix joined to the short per-site suffix passed to
        /// BeginTag. Each call site in this page passes a different suffix, so every tag scope gets
        /// its own id.
        /// </summary>
        private const string UniqueIdPrefix = "63d330972e994f6da4324705e9b119b57ef480434ba47f525c3b22d7264117b0";

        /// <summary>
        /// Writes the page top to bottom: inline style, two script tags and one stylesheet link,
        /// then the modal shell. The form body is produced during the form's EndTagAsync, not in
        /// the order it appears here. After that, the footer markup is written.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // Widens Bootstrap's .modal-dialog to a 1200px maximum. Without !important, the
            // framework's own max-width rule would still apply.
            WriteLiteral("\r\n\r\n<style>\r\n    .modal-dialog {\r\n        max-width: 1200px !important;\r\n    }\r\n</style>\r\n\r\n\r\n");
            // The two script tags differ only in their id suffix and source attribute. Both pass
            // through WriteScriptAsync, so each gets URL resolution and a version query string.
            await WriteScriptAsync("14897", __tagHelperAttribute_0);
            WriteLiteral("\r\n");
            await WriteStylesheetLinkAsync("16842");
            WriteLiteral("\r\n");
            await WriteScriptAsync("18852", __tagHelperAttribute_3);
            // data-bs-backdrop="static" and data-bs-keyboard="false" stop Bootstrap from closing
            // the modal on an outside click or the Escape key. Only the close buttons dismiss it.
            // The header prompt tells the user to type the national code and press Enter, and the
            // span with id indebt is written empty.
            WriteLiteral("\r\n\r\n<div class=\"modal fade\" tabindex=\"-1\" role=\"dialog\" aria-hidden=\"true\" data-bs-backdrop=\"static\" data-bs-keyboard=\"false\">\r\n" +
                "    <div class=\"modal-dialog\">\r\n" +
                "        <div class=\"modal-content\">\r\n" +
                "            <div class=\"modal-header bg-danger-subtle \" id=\"admissionForm\">\r\n" +
                "\r\n" +
                "                <h5 id=\"modal-title\"> پذیرش جدید </h5> <span class=\"blink\" id=\"indebt\"> </span>\r\n" +
                "                <span> &nbsp; </span>\r\n" +
                "                <h7 class=\"text-center bg-info\"> برای پذیرش بیمار کد ملی را وارد نمایید و کلید <span class=\"bg-dark text-white\"> Enter </span> را فشار دهید. </h7>\r\n" +
                "\r\n" +
                "\r\n" +
                "                <button type=\"button\" class=\"btn btn-close \" data-bs-dismiss=\"modal\" aria-label=\"Close\"></button>\r\n" +
                "\r\n" +
                "            </div>\r\n" +
                "\r\n" +
                "            <div class=\"modal-body clearfix\" >\r\n" +
                "                ");

            // Opens the form scope and hands it WriteFormContentAsync as child content. That
            // delegate is not run here. It runs inside EndTagAsync below, where its own
            // BeginTag/EndTagAsync pairs nest inside this form scope.
            BeginTag("form", TagMode.StartTagAndEndTag, "21617", WriteFormContentAsync);
            // Both the form helper and the render-at-end-of-form helper are attached to the same
            // scope. The latter lets helpers inside the form, such as checkbox inputs, append
            // their trailing hidden fields just before </form>.
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            // The helper's Action is copied from the attribute object, and the same object is then
            // registered. This keeps the helper property and the recorded attribute in agreement.
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper.Action = (string)__tagHelperAttribute_24.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_24);
            // The route value is set through the RouteValues indexer, so a null dictionary can't
            // receive it. In that case rendering stops with an InvalidOperationException naming
            // asp-route-locationid instead of a null reference failure.
            if (__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper.RouteValues == null)
            {
                throw new InvalidOperationException(InvalidTagHelperIndexerAssignment("asp-route-locationid", "Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper", "RouteValues"));
            }
            // Model.LocationId is written into a temporary buffer rather than the page.
            // EndWriteTagHelperAttribute returns the buffered text, which becomes the string route
            // value "locationid".
            BeginWriteTagHelperAttribute();
            WriteLiteral(Model.LocationId);
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper.RouteValues["locationid"] = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-route-locationid", __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper.RouteValues["locationid"], HtmlAttributeValueStyle.DoubleQuotes);
            // Adds a plain HTML attribute that is passed through to the <form> element as is. The
            // tag helpers do not read it.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_25);
            // Runs the form and end-of-form helpers, renders the child content (the whole form
            // body) and writes the finished <form>. It then restores the context to the page
            // level.
            await EndTagAsync();

            // The footer holds an empty paragraph with id Message, a close button and a submit
            // button with id btnsubmit. The submit button carries data-save="modalNoMsg". Both
            // buttons are written after </form>, outside the form element.
            WriteLiteral("\r\n\r\n            </div>\r\n" +
                "            <div class=\"modal-footer\">\r\n" +
                "                <p class=\" font-weight-bold pull-right pl-7\" id=\"Message\" style=\"font-size: larger\"> </p>\r\n" +
                "\r\n" +
                "                <button type=\"button\" class=\"btn btn-sm btn-secondary\" data-bs-dismiss=\"modal\">بستن</button>\r\n" +
                "\r\n" +
                "                <button id=\"btnsubmit\" type=\"submit\" class=\"btn btn-sm btn-labeled btn-success me-1\" data-save=\"modalNoMsg\">\r\n" +
                "                    افزودن اطلاعات\r\n" +
                "                </button>\r\n" +
                "\r\n" +
                "            </div>\r\n" +
                "        </div>\r\n" +
                "    </div>\r\n" +
                "</div>\r\n" +
                "\r\n" +
                "\r\n");
        }

        /// <summary>
        /// Produces everything between &lt;form&gt; and &lt;/form&gt;. It is only ever called as
        /// the form scope's child content, so each tag it opens nests inside that scope and is
        /// closed again before it returns.
        /// </summary>
        private async Task WriteFormContentAsync()
        {
            WriteLiteral("\r\n");
            // Compares the text form of IsValid, so the summary block appears only when ModelState
            // is invalid ("False"). With ModelOnly, the summary lists only errors not tied to a
            // specific property, since field errors have their own spans.
            if (ViewData.ModelState.IsValid.ToString() == "False")
            {
                WriteLiteral("                        ");
                BeginTag("div", TagMode.StartTagAndEndTag, "22210");
                __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationSummaryTagHelper = CreateTagHelper<ValidationSummaryTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ValidationSummaryTagHelper);
                __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationSummaryTagHelper.ValidationSummary = Microsoft.AspNetCore.Mvc.Rendering.ValidationSummary.ModelOnly;
                __tagHelperExecutionContext.AddTagHelperAttribute("asp-validation-summary", __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationSummaryTagHelper.ValidationSummary, HtmlAttributeValueStyle.DoubleQuotes);
                __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_4);
                await EndTagAsync();
                WriteLiteral("\r\n");
            }
            // Echoes ModelState.IsValid into a hidden input named IsValid, as "True" or "False".
            // Page script can then read the server validation outcome.
            WriteLiteral("\r\n                    <input name=\"IsValid\" type=\"hidden\"");
            BeginWriteAttribute("value", " value=\"", 1676, "\"", 1723, 1);
            WriteAttributeValue("", 1684, ViewData.ModelState.IsValid.ToString(), 1684, 39, false);
            EndWriteAttribute();
            WriteLiteral(" />\r\n\r\n\r\n                    ");
            // These four hidden inputs round-trip LocationId, ParentLocationID, DisableDoctor and
            // AdmissionType on post. For example, DisableDoctor comes back even when the doctor
            // select is not rendered.
            await WriteHiddenInputAsync("24726", model => model.LocationId);
            WriteLiteral("\r\n                    ");
            await WriteHiddenInputAsync("26522", model => model.ParentLocationID);
            WriteLiteral("\r\n                    ");
            await WriteHiddenInputAsync("28324", model => model.DisableDoctor);
            WriteLiteral("\r\n                    ");
            await WriteHiddenInputAsync("30123", model => model.AdmissionType);
            WriteLiteral("\r\n\r\n                    <div class=\"row\">\r\n" +
                "\r\n" +
                "                        <!-- اطلاعات مراجعه -->\r\n" +
                "                        <div class=\"row\">\r\n" +
                "                            <div class=\"col-md-3\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            // National code field: a required label, an input with three extra HTML attributes and
            // autofocus, then its validation span. The cursor starts here, matching the header
            // instruction to enter the code and press Enter.
            await WriteRequiredLabelAsync("32191", model => model.NationalCode);
            WriteLiteral("\r\n                                    ");
            BeginInput("34223", model => model.NationalCode);
            AddHtmlAttributes(__tagHelperAttribute_7, __tagHelperAttribute_8, __tagHelperAttribute_9);
            // autofocus is added in minimized form, so it renders as a bare attribute name with no
            // value.
            AddMinimizedAttribute("autofocus");
            await EndTagAsync();
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("36406", model => model.NationalCode);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "                            <div class=\"col-md-2\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            // PatientId and FullName are readonly. The user cannot edit them, but browsers still
            // submit them with the form.
            await WriteRequiredLabelAsync("38367", model => model.PatientId);
            WriteLiteral("\r\n                                    ");
            BeginInput("40396", model => model.PatientId);
            AddHtmlAttributes(__tagHelperAttribute_11);
            AddMinimizedAttribute("readonly");
            await EndTagAsync();
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("42402", model => model.PatientId);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "                            <div class=\"col-md-4\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            await WriteRequiredLabelAsync("44360", model => model.FullName);
            WriteLiteral("\r\n                                    ");
            BeginInput("46388", model => model.FullName);
            AddHtmlAttributes(__tagHelperAttribute_11);
            AddMinimizedAttribute("readonly");
            await EndTagAsync();
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("48393", model => model.FullName);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "\r\n" +
                "                            <div class=\"col-md-3\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            // RecordNo is disabled rather than readonly. Under HTML form rules, disabled controls
            // are not submitted, so no RecordNo value from this input reaches the server on post.
            await WriteRequiredLabelAsync("50354", model => model.RecordNo);
            WriteLiteral("\r\n                                    ");
            BeginInput("52382", model => model.RecordNo);
            AddHtmlAttributes(__tagHelperAttribute_11);
            AddMinimizedAttribute("disabled");
            await EndTagAsync();
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("54387", model => model.RecordNo);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "\r\n" +
                "                            <div class=\"col-md-3\">\r\n" +
                "                                ");
            // Admission date: a calendar icon span with id PersianDateIn sits before the input.
            // The script that follows binds a Persian date picker to that span.
            await WriteRequiredLabelAsync("56281", model => model.PersianDateIn);
            WriteLiteral("\r\n                                <div class=\"input-group\">\r\n" +
                "                                    <div class=\"input-group-prepend\">\r\n" +
                "                                        <span class=\"input-group-text cursor-pointer\" id=\"PersianDateIn\">\r\n" +
                "                                            <i class=\"fa fa-calendar\"></i>\r\n" +
                "                                        </span>\r\n" +
                "                                    </div>\r\n" +
                "                                    ");
            BeginInput("58729", model => model.PersianDateIn);
            AddHtmlAttributes(__tagHelperAttribute_12, __tagHelperAttribute_13, __tagHelperAttribute_14, __tagHelperAttribute_15);
            await EndTagAsync();
            WriteLiteral("\r\n                                </div>\r\n                                ");
            await WriteValidationMessageAsync("60718", model => model.PersianDateIn);
            // Builds the admission-date picker on the icon element with future dates disabled, and
            // on document ready seeds it from getJY, getJM and getJD. The picker fills the element
            // matched by data-name="InputPersianDateIn".
            WriteLiteral("\r\n                            </div>\r\n" +
                "                            <script>\r\n" +
                "                                var persianDateIn = new mds.MdsPersianDateTimePicker(document.getElementById('PersianDateIn'), {\r\n" +
                "                                    targetTextSelector: '[data-name=\"InputPersianDateIn\"]',\r\n" +
                "                                    monthOffset: 1,\r\n" +
                "                                    disableAfterToday: true\r\n" +
                "                                });\r\n" +
                "\r\n" +
                "                                $(document).ready(function () {\r\n" +
                "                                    persianDateIn.setDatePersian(getJY(), getJM(), getJD());\r\n" +
                "                                });\r\n" +
                "                            </script>\r\n" +
                "\r\n" +
                "                            <div class=\"col-md-3\">\r\n" +
                "                                ");
            // The visit date uses the same icon-plus-input layout, with the PersianVisitDate span
            // as the picker anchor. The four HTML attributes differ from the admission date only
            // in the second and fourth.
            await WriteRequiredLabelAsync("63219", model => model.PersianVisitDate);
            WriteLiteral("\r\n                                <div class=\"input-group\">\r\n" +
                "                                    <div class=\"input-group-prepend\">\r\n" +
                "                                        <span class=\"input-group-text cursor-pointer\" id=\"PersianVisitDate\">\r\n" +
                "                                            <i class=\"fa fa-calendar\"></i>\r\n" +
                "                                        </span>\r\n" +
                "                                    </div>\r\n" +
                "                                    ");
            BeginInput("65675", model => model.PersianVisitDate);
            AddHtmlAttributes(__tagHelperAttribute_12, __tagHelperAttribute_16, __tagHelperAttribute_14, __tagHelperAttribute_17);
            await EndTagAsync();
            WriteLiteral("\r\n                                </div>\r\n                                ");
            await WriteValidationMessageAsync("67669", model => model.PersianVisitDate);
            // Only the uncommented part runs. It builds the visit-date picker on the
            // PersianVisitDate span with future dates disabled and time selection enabled, and
            // seeds it with the same getJY/getJM/getJD values on document ready.
            WriteLiteral("\r\n                            </div>\r\n" +
                "                            <script>\r\n" +
                "\r\n" +
                "                                // var todayDate = new mds.setDatePersian();\r\n" +
                "                                // var disableDate = todayDate.addDays(-40);\r\n" +
                "                                // console.log(disableDate);\r\n" +
                "\r\n" +
                "                                // var dtpVisitDate = new mds.MdsPersianDateTimePicker(document.getElementById('AdmissionDate'), {\r\n" +
                "                                //     targetTextSelector: '[data-name=\"InputAdmissionDate\"]',\r\n" +
                "                                //     targetDateSelector: '[data-name=\"InputAdmissionDate\"]',\r\n" +
                "                                //     placement: auto,\r\n" +
                "                                //     disableAfterToday : true,\r\n" +
                "                                //     disableBeforeDate : new Date(disableDate),\r\n" +
                "                                //     enableTimePicker : true\r\n" +
                "                                // });\r\n" +
                "\r\n" +
                "                                // $(document).ready(function () {\r\n" +
                "                                //     dtpVisitDate.setDatePersian(new Date());\r\n" +
                "                                // });\r\n" +
                "\r\n" +
                "                                var todayDate = new Date();\r\n" +
                "                                var disableDate = todayDate.addDays(-40);\r\n" +
                "                                console.log('disableDate :' + disableDate);\r\n" +
                "\r\n" +
                "                                var persianVisitDate = new mds.MdsPersianDateTimePicker(document.getElementById('PersianVisitDate'), {\r\n" +
                "                                    targetTextSelector: '[data-name=\"InputPersianVisitDate\"]',\r\n" +
                "                                    monthOffset: 1,\r\n" +
                "                                    disableAfterToday: true,\r\n" +
                "                                    //disableBeforeDate: new Date(todayDate.getYear(), todayDate.getMonth(), todayDate.getDay()),\r\n" +
                "                                    enableTimePicker: true\r\n" +
                "                                });\r\n" +
                "\r\n" +
                "\r\n" +
                "                                $(document).ready(function () {\r\n" +
                "                                    persianVisitDate.setDatePersian(getJY(), getJM(), getJD());\r\n" +
                "                                });\r\n" +
                "\r\n" +
                "\r\n" +
                "                            </script>\r\n" +
                "\r\n");

            // The doctor select is written only when DisableDoctor is false. Its options come from
            // ViewBag.DoctorID, cast to a SelectListItem sequence.
            if (!Model.DisableDoctor)
            {
                WriteLiteral("                                <div class=\"col-md-3\">\r\n" +
                    "                                    <div class=\"form-group+\">\r\n" +
                    "                                        ");
                await WriteRequiredLabelAsync("72084", model => model.DoctorId);
                WriteLiteral("\r\n                                        ");
                await WriteSelectAsync("74118", model => model.DoctorId, __tagHelperAttribute_18, (IEnumerable<SelectListItem>)ViewBag.DoctorID);
                WriteLiteral("\r\n                                        ");
                await WriteValidationMessageAsync("76336", model => model.DoctorId);
                WriteLiteral("\r\n                                    </div>\r\n                                </div>\r\n");
            }
            WriteLiteral("\r\n                            <div class=\"col-md-3\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            // The provider select is always written and draws its items from ViewBag.ProviderID.
            await WriteRequiredLabelAsync("78548", model => model.ProviderID);
            WriteLiteral("\r\n                                    ");
            await WriteSelectAsync("80580", model => model.ProviderID, __tagHelperAttribute_18, (IEnumerable<SelectListItem>)ViewBag.ProviderID);
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("82798", model => model.ProviderID);
            WriteLiteral("\r\n                                </div>\r\n                            </div>\r\n\r\n");

            // When EnableSecondProvider is true, a second provider select bound to ProviderID2 is
            // added. It reuses the ViewBag.ProviderID list, so both selects offer the same
            // choices. An inline rebuildSelect2() call is written directly after it.
            if (Model.EnableSecondProvider)
            {
                WriteLiteral("                                <div class=\"col-md-3\">\r\n" +
                    "                                    <div class=\"form-group+\">\r\n" +
                    "                                        ");
                await WriteRequiredLabelAsync("85048", model => model.ProviderID2);
                WriteLiteral("\r\n                                        ");
                await WriteSelectAsync("87085", model => model.ProviderID2, __tagHelperAttribute_18, (IEnumerable<SelectListItem>)ViewBag.ProviderID);
                WriteLiteral("\r\n                                        ");
                await WriteValidationMessageAsync("89308", model => model.ProviderID2);
                WriteLiteral("\r\n                                    </div>\r\n                                </div>\r\n");
                WriteLiteral("                                <script>\r\n\r\n                                    rebuildSelect2();\r\n                                </script>\r\n");
            }
            WriteLiteral("                        </div>\r\n" +
                "\r\n" +
                "                        <div class=\"row\">\r\n" +
                "                            <div class=\"col-md-9\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            // The visit reason select spans col-md-9 and uses a different class attribute from the
            // other selects. Its items come from ViewBag.ReasonID.
            await WriteRequiredLabelAsync("91787", model => model.ReasonID);
            WriteLiteral("\r\n                                    ");
            await WriteSelectAsync("93817", model => model.ReasonID, __tagHelperAttribute_11, (IEnumerable<SelectListItem>)ViewBag.ReasonID);
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("96030", model => model.ReasonID);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "                            <div class=\"col-md-3\">\r\n" +
                "                                <div class=\"*form-group\">\r\n" +
                "                                    ");
            await WriteRequiredLabelAsync("97989", model => model.JanbazFamilyVisitType);
            WriteLiteral("\r\n                                    ");
            // JanbazFamilyVisitType options come from the VisitFamilyType enum through
            // GetEnumSelectList. WriteEmptyOptionAsync is passed as child content, so the <select>
            // also holds an extra option containing only a space.
            await WriteSelectAsync("100032", model => model.JanbazFamilyVisitType, __tagHelperAttribute_19, Html.GetEnumSelectList<VisitFamilyType>(), WriteEmptyOptionAsync);
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("103495", model => model.JanbazFamilyVisitType);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "                        </div>\r\n" +
                "\r\n" +
                "                        <!-- بیمه پایه -->\r\n" +
                "                        <div class=\"row\">\r\n" +
                "                            <div class=\"col-md-2\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            // This row holds the base-insurance fields: insurer select, insurance number, page
            // number, validity date, serial number and coverage percent. The insurer list comes
            // from ViewBag.InsurerID, followed by a rebuildSelect2() call.
            await WriteRequiredLabelAsync("105582", model => model.InsurerID);
            WriteLiteral("\r\n                                    ");
            await WriteSelectAsync("107614", model => model.InsurerID, __tagHelperAttribute_18, (IEnumerable<SelectListItem>)ViewBag.InsurerID);
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("109831", model => model.InsurerID);
            WriteLiteral("\r\n                                </div>\r\n\r\n                                <script>\r\n                                    rebuildSelect2();\r\n                                </script>\r\n");
            WriteLiteral("                            </div>\r\n" +
                "\r\n" +
                "                            <div class=\"col-md-2\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            await WriteRequiredLabelAsync("111981", model => model.InsuranceNo);
            WriteLiteral("\r\n                                    ");
            BeginInput("114015", model => model.InsuranceNo);
            AddHtmlAttributes(__tagHelperAttribute_11);
            await EndTagAsync();
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("115703", model => model.InsuranceNo);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "\r\n" +
                "                            <div class=\"col-md-1\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            await WriteRequiredLabelAsync("117670", model => model.PageNo);
            WriteLiteral("\r\n                                    ");
            BeginInput("119699", model => model.PageNo);
            AddHtmlAttributes(__tagHelperAttribute_11);
            await EndTagAsync();
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("121382", model => model.PageNo);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "                            <div class=\"col-md-3\">\r\n" +
                "                                ");
            // The insurer validity date uses the same picker layout. Its anchor span id is
            // PersianInsurerValidDate, while the model property is PersianInsurerValidityDate.
            await WriteRequiredLabelAsync("123273", model => model.PersianInsurerValidityDate);
            WriteLiteral("\r\n                                <div class=\"input-group\">\r\n" +
                "                                    <div class=\"input-group-prepend\">\r\n" +
                "                                        <span class=\"input-group-text cursor-pointer\" id=\"PersianInsurerValidDate\">\r\n" +
                "                                            <i class=\"fa fa-calendar\"></i>\r\n" +
                "                                        </span>\r\n" +
                "                                    </div>\r\n" +
                "                                    ");
            BeginInput("125747", model => model.PersianInsurerValidityDate);
            AddHtmlAttributes(__tagHelperAttribute_12, __tagHelperAttribute_20, __tagHelperAttribute_14, __tagHelperAttribute_21);
            await EndTagAsync();
            WriteLiteral("\r\n                                </div>\r\n                                ");
            await WriteValidationMessageAsync("127752", model => model.PersianInsurerValidityDate);
            // The validity-date picker uses disableBeforeToday, unlike the admission and visit
            // pickers. Past dates are blocked and future ones allowed, and it is seeded with
            // getJY/getJM/getJD on document ready.
            WriteLiteral("\r\n                            </div>\r\n" +
                "                            <script>\r\n" +
                "\r\n" +
                "                                var persianInsurerValidDate = new mds.MdsPersianDateTimePicker(document.getElementById('PersianInsurerValidDate'), {\r\n" +
                "                                    targetTextSelector: '[data-name=\"InputPersianInsurerValidDate\"]',\r\n" +
                "                                    monthOffset: 1,\r\n" +
                "                                    disableBeforeToday: true\r\n" +
                "                                });\r\n" +
                "\r\n" +
                "                                $(document).ready(function () {\r\n" +
                "                                    persianInsurerValidDate.setDatePersian(getJY(), getJM(), getJD());\r\n" +
                "                                });\r\n" +
                "\r\n" +
                "                            </script>\r\n" +
                "                            <div class=\"col-md-2\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            await WriteRequiredLabelAsync("130377", model => model.InsuranceSerialNo);
            WriteLiteral("\r\n                                    ");
            BeginInput("132417", model => model.InsuranceSerialNo);
            AddHtmlAttributes(__tagHelperAttribute_11);
            await EndTagAsync();
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("134111", model => model.InsuranceSerialNo);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "\r\n" +
                "                            <div class=\"col-md-2\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            // Insurer1Percent gets its own HTML attribute (_22). The matching Insurer2Percent
            // field below uses the shared _11 attribute like the other text inputs.
            await WriteRequiredLabelAsync("136084", model => model.Insurer1Percent);
            WriteLiteral("\r\n                                    ");
            BeginInput("138122", model => model.Insurer1Percent);
            AddHtmlAttributes(__tagHelperAttribute_22);
            await EndTagAsync();
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("139814", model => model.Insurer1Percent);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "\r\n" +
                "                        </div>\r\n" +
                "\r\n" +
                "                        <!-- بیمه مکمل -->\r\n" +
                "                        <div class=\"row\">\r\n" +
                "                            <div class=\"col-md-3\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            // This row holds the supplementary-insurance fields. The insurer select reads
            // ViewBag.InsurerID2 and is followed by another rebuildSelect2() call.
            await WriteRequiredLabelAsync("141897", model => model.InsurerID2);
            WriteLiteral("\r\n                                    ");
            await WriteSelectAsync("143930", model => model.InsurerID2, __tagHelperAttribute_18, (IEnumerable<SelectListItem>)ViewBag.InsurerID2);
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("146149", model => model.InsurerID2);
            WriteLiteral("\r\n                                </div>\r\n\r\n                                <script>\r\n                                    rebuildSelect2();\r\n                                </script>\r\n");
            WriteLiteral("                            </div>\r\n" +
                "\r\n" +
                "                            <div class=\"col-md-3\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            await WriteRequiredLabelAsync("148300", model => model.InsuranceNo2);
            WriteLiteral("\r\n                                    ");
            BeginInput("150335", model => model.InsuranceNo2);
            AddHtmlAttributes(__tagHelperAttribute_11);
            await EndTagAsync();
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("152024", model => model.InsuranceNo2);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "\r\n" +
                "                            <div class=\"col-md-3\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            await WriteRequiredLabelAsync("153992", model => model.InsuranceSerialNo2);
            WriteLiteral("\r\n                                    ");
            BeginInput("156033", model => model.InsuranceSerialNo2);
            AddHtmlAttributes(__tagHelperAttribute_11);
            await EndTagAsync();
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("157728", model => model.InsuranceSerialNo2);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "                            <div class=\"col-md-3\">\r\n" +
                "                                <div class=\"form-group+\">\r\n" +
                "                                    ");
            await WriteRequiredLabelAsync("159698", model => model.Insurer2Percent);
            WriteLiteral("\r\n                                    ");
            BeginInput("161736", model => model.Insurer2Percent);
            AddHtmlAttributes(__tagHelperAttribute_11);
            await EndTagAsync();
            WriteLiteral("\r\n                                    ");
            await WriteValidationMessageAsync("163428", model => model.Insurer2Percent);
            WriteLiteral("\r\n                                </div>\r\n" +
                "                            </div>\r\n" +
                "\r\n" +
                "\r\n" +
                "                            <div class=\"row\">\r\n" +
                "                                <div class=\"col-md-2\">\r\n" +
                "                                    <div class=\"fileinput-new thumbnail\" style=\"height: 150px;\">\r\n");
            // Model is cast to AdmissionInfoViewModel to read Image. When the image is null, a
            // fixed default avatar path is written instead, so the img element is always present
            // with id patientImage and 150px height.
            if (((AdmissionInfoViewModel)Model)?.Image != null)
            {
                WriteLiteral("                                            <img id=\"patientImage\"");
                BeginWriteAttribute("src", " src=\"", 19596, "\"", 19614, 1);
                // The image value goes through WriteAttributeValue, which HTML-encodes it inside
                // the src attribute.
                WriteAttributeValue("", 19602, ((AdmissionInfoViewModel)Model).Image, 19602, 12, false);
                EndWriteAttribute();
                WriteLiteral(" style=\"height:150px\" />\r\n");
            }
            else
            {
                WriteLiteral("                                            <img id=\"patientImage\" src=\"/avatars/avatar.png\" style=\"height:150px\" />\r\n");
            }
            WriteLiteral("                                    </div>\r\n" +
                "                                </div>\r\n" +
                "\r\n" +
                "                                <div class=\"col-md-10\">\r\n" +
                "                                    <div class=\"form-group+\">\r\n" +
                "                                        ");
            // InitialBiography uses a textarea instead of an input. It is built inline with
            // TextAreaTagHelper and the same For-then-attribute pattern as BeginInput.
            await WriteRequiredLabelAsync("167227", model => model.InitialBiography);
            WriteLiteral("\r\n                                        ");
            BeginTag("textarea", TagMode.StartTagAndEndTag, "169270");
            __Microsoft_AspNetCore_Mvc_TagHelpers_TextAreaTagHelper = CreateTagHelper<TextAreaTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_TextAreaTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_TextAreaTagHelper.For = ModelExpressionProvider.CreateModelExpression(ViewData, model => model.InitialBiography);
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_TextAreaTagHelper.For, HtmlAttributeValueStyle.DoubleQuotes);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_23);
            await EndTagAsync();
            WriteLiteral("\r\n                                        ");
            await WriteValidationMessageAsync("170991", model => model.InitialBiography);
            WriteLiteral("\r\n                                    </div>\r\n" +
                "                                </div>\r\n" +
                "                            </div>\r\n" +
                "                        </div>\r\n" +
                "\r\n");

            // If Model is null, the ?? false makes this branch skip. When the flag is true, it is
            // also echoed as a hidden input, and the _LocationReceptionType partial is rendered
            // with the same model inside the form.
            if (Model?.EnableSaveRelatedAdmissionInfo ?? false)
            {
                WriteLiteral("                            ");
                await WriteHiddenInputAsync("173205", model => model.EnableSaveRelatedAdmissionInfo);
                WriteLiteral("\r\n");
                // Html.PartialAsync returns the rendered partial as HTML content. Write places it
                // in the output.
                Write(await Html.PartialAsync("_LocationReceptionType", Model));
            }
            WriteLiteral("\r\n\r\n                    </div>\r\n\r\n\r\n                ");
        }

        /// <summary>
        /// Child content for the JanbazFamilyVisitType select. It writes one &lt;option&gt; whose
        /// body is a single space, handled by OptionTagHelper.
        /// </summary>
        private async Task WriteEmptyOptionAsync()
        {
            WriteLiteral("\r\n                                        ");
            // The lambda is this option's child content. It writes one space and returns a
            // completed task, since it does no asynchronous work.
            BeginTag("option", TagMode.StartTagAndEndTag, "100366", () =>
            {
                WriteLiteral(" ");
                return Task.CompletedTask;
            });
            __Microsoft_AspNetCore_Mvc_TagHelpers_OptionTagHelper = CreateTagHelper<OptionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_OptionTagHelper);
            await EndTagAsync();
            WriteLiteral("\r\n                                    ");
        }

        /// <summary>
        /// Default child content for tags that have none, so a scope never holds a null delegate.
        /// </summary>
        private static Task EmptyContentAsync() => Task.CompletedTask;

        /// <summary>
        /// Starts a new tag scope and makes it the current execution context. Every Add or
        /// AddHtmlAttribute call that follows applies to this tag until EndTagAsync. The id is
        /// UniqueIdPrefix plus idSuffix. A null childContent becomes EmptyContentAsync.
        /// </summary>
        private void BeginTag(string tagName, TagMode tagMode, string idSuffix, Func<Task> childContent = null)
        {
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin(tagName, tagMode, UniqueIdPrefix + idSuffix, childContent ?? EmptyContentAsync);
        }

        private async Task EndTagAsync()
        {
            // Runs every helper added to the current scope, in the order they were added, letting
            // each one change the tag's output.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // If no helper replaced the content, the scope's child-content delegate is run now to
            // fill it. This is where WriteFormContentAsync and WriteEmptyOptionAsync actually
            // execute.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // The finished element is written into the enclosing output before End() pops the
            // scope. End() restores __tagHelperExecutionContext to the parent tag, or clears it at
            // page level, so a missing EndTagAsync would leave later attributes attached to the
            // wrong tag.
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
        }

        /// <summary>
        /// Adds each given attribute to the current tag in argument order, which is the order they
        /// appear on the rendered element. An empty call adds nothing.
        /// </summary>
        private void AddHtmlAttributes(params TagHelperAttribute[] attributes)
        {
            foreach (var attribute in attributes)
            {
                __tagHelperExecutionContext.AddHtmlAttribute(attribute);
            }
        }

        /// <summary>
        /// Begins and immediately ends a value buffer, giving empty content. The attribute is then
        /// added with Minimized style, so it renders as just its name, such as readonly, disabled
        /// or autofocus.
        /// </summary>
        private void AddMinimizedAttribute(string name)
        {
            BeginWriteTagHelperAttribute();
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __tagHelperExecutionContext.AddHtmlAttribute(name, Html.Raw(__tagHelperStringValueBuffer), HtmlAttributeValueStyle.Minimized);
        }

        /// <summary>
        /// Attaches UrlResolutionTagHelper to the current scope. It must be called after BeginTag,
        /// and it lets ~/-relative src or href values resolve against the application's base path.
        /// </summary>
        private void AddUrlResolution()
        {
            __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper = CreateTagHelper<UrlResolutionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper);
        }

        /// <summary>
        /// Emits one &lt;script&gt; with URL resolution, the given src attribute and
        /// asp-append-version on. With versioning, ScriptTagHelper adds a content-hash query value
        /// to the src, so changed files bypass stale browser caches.
        /// </summary>
        private async Task WriteScriptAsync(string idSuffix, TagHelperAttribute sourceAttribute)
        {
            BeginTag("script", TagMode.StartTagAndEndTag, idSuffix);
            AddUrlResolution();
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src = (string)sourceAttribute.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(sourceAttribute);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion, HtmlAttributeValueStyle.DoubleQuotes);
            await EndTagAsync();
        }

        /// <summary>
        /// Emits the self-closing stylesheet &lt;link&gt;. Href comes from _1, _2 is passed through
        /// as plain HTML, and version appending is enabled as for scripts.
        /// </summary>
        private async Task WriteStylesheetLinkAsync(string idSuffix)
        {
            BeginTag("link", TagMode.SelfClosing, idSuffix);
            AddUrlResolution();
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper = CreateTagHelper<LinkTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.Href = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_2);
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.AppendVersion = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.AppendVersion, HtmlAttributeValueStyle.DoubleQuotes);
            await EndTagAsync();
        }

        /// <summary>
        /// Writes a &lt;label&gt; for the given property. LabelTagHelper supplies the for attribute
        /// and display text from the model expression. The custom RequiredTagHelper gets the same
        /// ModelExpression object, so both helpers see one property.
        /// </summary>
        private async Task WriteRequiredLabelAsync<TValue>(string idSuffix, Expression<Func<AdmissionViewModel, TValue>> expression)
        {
            BeginTag("label", TagMode.StartTagAndEndTag, idSuffix);
            __Microsoft_AspNetCore_Mvc_TagHelpers_LabelTagHelper = CreateTagHelper<LabelTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_LabelTagHelper);
            __WebAppHis_TagHelpers_RequiredTagHelper = CreateTagHelper<RequiredTagHelper>();
            __tagHelperExecutionContext.Add(__WebAppHis_TagHelpers_RequiredTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_LabelTagHelper.For = ModelExpressionProvider.CreateModelExpression(ViewData, expression);
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_LabelTagHelper.For, HtmlAttributeValueStyle.DoubleQuotes);
            __WebAppHis_TagHelpers_RequiredTagHelper.For = __Microsoft_AspNetCore_Mvc_TagHelpers_LabelTagHelper.For;
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_6);
            await EndTagAsync();
        }

        /// <summary>
        /// Opens an &lt;input&gt; scope and binds it to the property, but leaves it open. Callers
        /// add extra attributes and then call EndTagAsync. InputTypeName is set only when a type
        /// attribute is passed; otherwise the helper picks the type from the property's metadata.
        /// </summary>
        private void BeginInput<TValue>(string idSuffix, Expression<Func<AdmissionViewModel, TValue>> expression, TagHelperAttribute typeAttribute = null)
        {
            BeginTag("input", TagMode.SelfClosing, idSuffix);
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper = CreateTagHelper<InputTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper);
            if (typeAttribute != null)
            {
                __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.InputTypeName = (string)typeAttribute.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(typeAttribute);
            }
            // ModelExpressionProvider turns the lambda into a ModelExpression against the current
            // ViewData. InputTagHelper uses it for the name, id, value and validation attributes,
            // for example name="NationalCode".
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For = ModelExpressionProvider.CreateModelExpression(ViewData, expression);
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For, HtmlAttributeValueStyle.DoubleQuotes);
        }

        /// <summary>
        /// A hidden input for one property, with __tagHelperAttribute_5 passed as the type
        /// attribute. Opening and closing happen in one call because no extra attributes are
        /// needed.
        /// </summary>
        private async Task WriteHiddenInputAsync<TValue>(string idSuffix, Expression<Func<AdmissionViewModel, TValue>> expression)
        {
            BeginInput(idSuffix, expression, __tagHelperAttribute_5);
            await EndTagAsync();
        }

        /// <summary>
        /// Writes a &lt;select&gt; bound to a property with the given class attribute and option
        /// list. Optional childContent adds literal options before the list items, as the
        /// visit-type select does with its blank option.
        /// </summary>
        private async Task WriteSelectAsync<TValue>(string idSuffix, Expression<Func<AdmissionViewModel, TValue>> expression, TagHelperAttribute classAttribute, IEnumerable<SelectListItem> items, Func<Task> childContent = null)
        {
            BeginTag("select", TagMode.StartTagAndEndTag, idSuffix, childContent);
            __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper = CreateTagHelper<SelectTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper.For = ModelExpressionProvider.CreateModelExpression(ViewData, expression);
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper.For, HtmlAttributeValueStyle.DoubleQuotes);
            __tagHelperExecutionContext.AddHtmlAttribute(classAttribute);
            // Items is set after For. SelectTagHelper uses both when it runs in EndTagAsync to
            // mark the option whose value matches the current property value as selected.
            __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper.Items = items;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-items", __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper.Items, HtmlAttributeValueStyle.DoubleQuotes);
            await EndTagAsync();
        }

        /// <summary>
        /// Writes the &lt;span&gt; that ValidationMessageTagHelper fills with the property's
        /// ModelState error, if there is one. It also carries client-side validation attributes,
        /// with the shared _10 attribute added as plain HTML.
        /// </summary>
        private async Task WriteValidationMessageAsync<TValue>(string idSuffix, Expression<Func<AdmissionViewModel, TValue>> expression)
        {
            BeginTag("span", TagMode.StartTagAndEndTag, idSuffix);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper = CreateTagHelper<ValidationMessageTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper.For = ModelExpressionProvider.CreateModelExpression(ViewData, expression);
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-validation-for", __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper.For, HtmlAttributeValueStyle.DoubleQuotes);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_10);
            await EndTagAsync();
        }
    }
}
