#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System.IO;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    
    #line (1,9)-(4,2) "K:\Projects\Hajj\WebAppHis\Areas\HIS\Views\Admissions\_ExaminationViewInfo.cshtml"

using Common;

#line default
#line hidden
    
    #line (4,4)-(5,25) "K:\Projects\Hajj\WebAppHis\Areas\HIS\Views\Admissions\_ExaminationViewInfo.cshtml"

using Entities;

#line default
#line hidden
    using global::Microsoft.AspNetCore.Antiforgery;
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Forms;
    using global::Microsoft.AspNetCore.Components.Routing;
    using global::Microsoft.AspNetCore.Components.Web;
    using global::Microsoft.AspNetCore.Diagnostics;
    using global::Microsoft.AspNetCore.Html;
    using global::Microsoft.AspNetCore.Http;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.Routing;
    using global::Microsoft.AspNetCore.Mvc.Localization;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::Microsoft.AspNetCore.Routing;
    using global::Microsoft.Extensions.Diagnostics.HealthChecks;
    using IOPath = System.IO.Path;
    #nullable restore
    /// <summary>
    /// The Identifier metadata ties the class to its view path, and the framework uses that path to
    /// find this page when the view is requested. CreateNewOnMetadataUpdate tells the runtime to
    /// build a new type when the code is hot-reloaded rather than patching this one in place. The
    /// page derives from RazorPage with object as its model type, so any model passed in is
    /// accepted. ExecuteAsync never reads Model, so the model has no effect on the output.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/HIS/Views/Admissions/_ExaminationViewInfo.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_HIS_Views_Admissions__ExaminationViewInfo : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<
#nullable restore
#line (5,3)-(5,10) "K:\Projects\Hajj\WebAppHis\Areas\HIS\Views\Admissions\_ExaminationViewInfo.cshtml"
 object

#line default
#line hidden
#nullable disable
    >
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Emits two CRLF line breaks ahead of the markup. The browser ignores this leading
            // whitespace, so the layout does not depend on it.
            WriteLiteral("\r\n\r\n");
            // Writes the first and larger part of the markup. This part opens the info card, the
            // form and its panels, and the Drug Info container, and it stops before that container
            // closes. The form uses multipart/form-data because the EKG section has a file input,
            // and a browser only sends file contents with that encoding. Inputs that share a name
            // form one radio group, so only the checked value is posted. For example, with the CXR
            // defaults, C_X_R=1 is posted, the value of the option labelled Normal. The BMI box is
            // disabled, so browsers leave it out of the posted data.
            WriteLiteral(@"<div class=""w3-card-4"" dir=""ltr"">
    <header class=""w3-container w3-light-blue"">
        <h3> Pilgrim Info</h3>
    </header>
    <div class=""w3-container w3-light-grey"">
        <div class=""row"" dir=""ltr"">
            <div class=""col-md-4"">

                <div class=""col-md-8"">
                    <input asp-forx=""PassengerId""/>
                </div>
                <div class=""col-md-4"">
                    <label for=""PassengerId"">کد زائر</label>
                </div>
            </div>
            <div class=""col-md-4"">
                <div class=""col-md-8"">
                    <input asp-forx=""birthplace""/>
                </div>
                <div class=""col-md-4"">
                    <label for=""PassengerBirthPlace""> محل تولد</label>
                </div>

            </div>
            <div class=""col-md-4"">

                <div class=""col-md-8"">
                    <input asp-forx=""name""/>
                </div>
                <div class=""col-md-4"">
                    <label for=""PassengerFullName"">نام </label>
                </div>
            </div>

        </div>
        <br>
        <div class=""row"" dir=""ltr"">
            <div class=""col-md-4"">
                <div class=""col-md-8"">
                    <input asp-forx=""tel""/>
                </div>
                <div class=""col-md-4"">
                    <label for=""Cell"">شماره ی همراه  </label>
                </div>


            </div>
            <div class=""col-md-4"">
                <div class=""col-md-8"">
                    <input asp-forx=""NationalCode""/>
                </div>
                <div class=""col-md-4"">
                    <label for=""NationalCode"">کدملی </label>
                </div>
            </div>
            <div class=""col-md-4"">
                <div class=""col-md-8"">
                    <input asp-forx=""fathername""/>
                </div>
                <div class=""col-md-4"">
                    <label for=""PassengerFatherName"">نام پدر</label>
                </div>

            </div>

        </div>
        <br>
        <div class=""row"" dir=""ltr"">
            <div class=""col-md-4""></div>
            <div class=""col-md-4"">
                <div class=""col-md-8"">
                    <input asp-forx=""Sex""/>
                </div>
                <div class=""col-md-4"">
                    <label for=""Sex"">جنسیت </label>
                </div>
            </div>
            <div class=""col-md-4"">
                <div class=""col-md-8"">
                    65
                </div>
                <div class=""col-md-4"">
                    <label for=""Age"">سن </label>
                </div>

            </div>
        </div>
        <br>

    </div>
</div>


<br>
<form action=""/Examinations/Edit"" enctype=""multipart/form-data"" method=""post"">
    <input id=""qs"" name=""qs"" type=""hidden"" value="""">    <div class=""row"">
        <div class=""col-md-4"">

            <div class=""panel panel-primary"">
                <div class=""panel-heading"">Physical Examination</div>
                <div class=""panel-body"">

                    <label for=""Blood_Presure:"">Blood Presure:</label>


                    <div class=""row"">

                        <div class=""col-md-5"">
                            <input class=""form-control "" id=""Sys"" name=""Sys"" placeholder=""Sys"" asp-forx=""Sys"">
                        </div>
                        <div class=""col-md-1"">
                            <label for="""">/</label>
                        </div>
                        <div class=""col-md-5"">
                            <input class=""form-control "" id=""Dis"" name=""Dis"" placeholder=""Dis"" asp-forx=""Dis"">
                        </div>
                    </div>

                    <div class=""row"">
                        <div class=""col-md-3"">
                            <label for=""Height"">Height</label>
                            <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-number=""The field Height must be a number."" id=""Height"" name=""Height"" placeholder=""cm"" type=""text"" value=""170"">
                            <span class=""text-danger"" data-valmsg-for=""Height"" data-valmsg-replace=""true""></span>
                        </div>

                        <div class=""col-md-3"">
                            <label for=""Weight"">Weight</label>
                            <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-number=""The field Weight must be a number."" id=""Weight"" name=""Weight"" placeholder=""kg"" type=""text"" value=""52"">
                            <span class=""text-danger"" data-valmsg-for=""Weight"" data-valmsg-replace=""true""></span>
                        </div>

                        <div class=""col-md-3"">
                            <label for=""PulseRate"">PulseRate</label>
                            <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-number=""The field PulseRate must be a number."" id=""PulseRate"" name=""PulseRate"" placeholder="""" type=""text"" value=""85"">
                            <span class=""text-danger"" data-valmsg-for=""PulseRate"" data-valmsg-replace=""true""></span>
                        </div>

                        <div class=""col-md-3"">
                            <label for=""BMI"">BMI</label>
                            <input class=""form-control ExaminationFormElement"" disabled=""disabled"" id=""BMI"" name=""BMI"" type=""text"" value="""">
                            <span class=""text-danger"" data-valmsg-for=""PulseRate"" data-valmsg-replace=""true""></span>
                        </div>
                    </div>
                    <br>
                </div>
            </div>


        </div>
        <div class=""col-md-8"">

            <div class=""panel panel-primary"">
                <div class=""panel-heading"">Paraclinical Test</div>
                <div class=""panel-body"">
                    <div class=""row"">
                        <div class=""col-md-3"">
                            <label for=""Hb"">Hb</label>
                            <input class=""form-control "" id=""Hb"" name=""Hb"" type=""text"" value=""14.5"">
                            <span class=""text-danger"" data-valmsg-for=""Hb"" data-valmsg-replace=""true""></span>
                        </div>
                        <div class=""col-md-3"">
                            <label for=""Cr"">Cr</label>
                            <input class=""form-control "" id=""Cr"" name=""Cr"" type=""text"" value=""1"">
                            <span class=""text-danger"" data-valmsg-for=""Cr"" data-valmsg-replace=""true""></span>
                        </div>
                        <div class=""col-md-3"">
                            <label for=""FBS"">FBS</label>
                            <input class=""form-control "" id=""FBS"" name=""FBS"" type=""text"" value=""95"">
                            <span class=""text-danger"" data-valmsg-for=""FBS"" data-valmsg-replace=""true""></span>
                        </div>

                        <div class=""col-md-3"">
                            <label for=""HbA1C"">HbA1C</label>
                            <input class=""form-control ExaminationFormElement Danger"" data-val=""true"" data-val-number=""The field HbA1C must be a number."" id=""HbA1C"" name=""HbA1C"" placeholder=""3-13"" type=""text"" value=""5.8"">
                            <span class=""text-danger"" data-valmsg-for=""HbA1C"" data-valmsg-replace=""true""></span>
                        </div>
                        <div class=""col-md-3"">
                            <label for=""PLT"">PLT</label>
                            <input class=""form-control "" data-val=""true"" data-val-number=""The field PLT must be a number."" id=""PLT"" name=""PLT"" placeholder=""20-900"" type=""text"" value=""253"">
                            <span class=""text-danger"" data-valmsg-for=""PLT"" data-valmsg-replace=""true""></span>
                        </div>

                        <div class=""col-md-3"">
                            <label for=""bun"">bun</label>
                            <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-number=""The field bun must be a number."" id=""bun"" name=""bun"" placeholder=""2-100"" type=""text"" value=""44"">
                            <span class=""text-danger"" data-valmsg-for=""bun"" data-valmsg-replace=""true""></span>
                        </div>
                        <div class=""col-md-3"">
                            <label for=""MMSE"">MMSE</label>
                            <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-number=""The field MMSE must be a number."" id=""MMSE"" name=""MMSE"" type=""text"" value="""">
                            <span class=""text-danger"" data-valmsg-for=""MMSE"" data-valmsg-replace=""true""></span>
                        </div>
                    </div>
                    <br>
                </div>
            </div>
        </div>


    </div>
    <div class=""panel panel-primary"">
        <div class=""panel-heading"">Paradinical Test - Continue</div>
        <div class=""panel-body"">
            <div class=""row"">
                <div class=""col-md-2"">
                    <label><i class=""fa fa-folder fa-lg""></i>  <label for=""EKG"" name=""icon_solid"">EKG</label></label>

                    <ul>
                        <li>

                            <div class=""pretty p-switch"">
                                <input checked=""checked"" class=""form-control ExaminationFormElement"" data-val=""true"" data-val-number=""The field EKG must be a number."" data-val-required=""The EKG field is required."" id=""EKG"" name=""EKG"" type=""radio"" value=""1"">
                                <div class=""state p-success"">
                                    <label><b>طبیعی</b></label>
                                </div>
                            </div>

                        </li>
                        <li>
                            <div class=""pretty p-switch"">
                                <input class=""form-control ExaminationFormElement"" id=""EKG"" name=""EKG"" type=""radio"" value=""2"">
                                <div class=""state p-success"">
                                    <label><b>غیر طبیعی</b></label>
                                </div>
                            </div>

                        </li>
                        <li>
                            <div class=""pretty p-switch"">
                                <input class=""form-control ExaminationFormElement"" id=""EKG"" name=""EKG"" type=""radio"" value=""3"">
                                <div class=""state p-success"">
                                    <label><b>انجام نداده</b></label>
                                </div>
                            </div>
                        </li>
                    </ul>
                    <div class=""hide"" id=""ekgFile"">
                        <input type=""file"" name=""ekgFile"">
                        <span class=""field-validation-valid"" data-valmsg-for=""EKG"" data-valmsg-replace=""true""></span>
                    </div>
                </div>

                <div class=""col-md-2"">

                    <label><i class=""fa fa-folder fa-lg""></i>  Opium Test</label>
                    <ul>
                        <li>
                            <div class=""pretty p-switch"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-number=""The field OpumTest must be a number."" data-val-required=""The OpumTest field is required."" id=""OpumTest"" name=""OpumTest"" type=""radio"" value=""1"">
                                <div class=""state p-success"">
                                    <label><b>مثبت</b></label>
                                </div>
                            </div>

                        </li>
                        <li>
                            <div class=""pretty p-switch"">
                                <input checked=""checked"" class=""form-control ExaminationFormElement"" id=""OpumTest"" name=""OpumTest"" type=""radio"" value=""2"">
                                <div class=""state p-success"">
                                    <label><b>منفی</b></label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-switch"">
                                <input class=""form-control ExaminationFormElement"" id=""OpumTest"" name=""OpumTest"" type=""radio"" value=""3"">
                                <div class=""state p-success"">
                                    <label><b>انجام نداده</b></label>
                                </div>
                            </div>
                        </li>
                    </ul>
                </div>



                <div class=""col-md-2"">
                    <label><i class=""fa fa-folder fa-lg""></i> <label for=""CXR"">CXR</label></label>
                    <ul>
                        <li>
                            <div class=""pretty p-switch"">
                                <input checked=""checked"" class=""form-control ExaminationFormElement"" data-val=""true"" data-val-number=""The field C_X_R must be a number."" data-val-required=""The C_X_R field is required."" id=""C_X_R"" name=""C_X_R"" type=""radio"" value=""1"">
                                <div class=""state p-success"">
                                    <label><b>Normal</b></label>
                                </div>
                            </div>

                        </li>
                        <li>
                            <div class=""pretty p-switch"">
                                <input class=""form-control ExaminationFormElement"" id=""C_X_R"" name=""C_X_R"" type=""radio"" value=""2"">
                                <div class=""state p-success"">
                                    <label><b>abNormal</b></label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-switch"">
                                <input class=""form-control ExaminationFormElement"" id=""C_X_R"" name=""C_X_R"" type=""radio"" value=""3"">
                                <div class=""state p-success"">
                                    <label><b>انجام نداده</b></label>
                                </div>
                            </div>
                        </li>
                    </ul>
                </div>

                <div class=""col-md-2"">
                    <label><i class=""fa fa-folder fa-lg""></i> <label for=""HBS-Ag"">HBS-Ag</label></label>
                    <ul>
                        <li>
                            <div class=""pretty p-switch"">
                                <input data-val=""true"" data-val-number=""The field HBS-Ag must be a number."" id=""HBSAg"" name=""HBSAg"" type=""radio"" value=""1"">
                                <div class=""state p-success"">
                                    <label><b>Positive</b></label>
                                </div>
                            </div>

                        </li>
                        <li>
                            <div class=""pretty p-switch"">
                                <input checked=""checked"" id=""HBSAg"" name=""HBSAg"" type=""radio"" value=""2"">
                                <div class=""state p-success"">
                                    <label><b>Negative</b></label>
                                </div>
                            </div>
                        </li>
                    </ul>
                </div>

                <div class=""col-md-2"">
                    <label><i class=""fa fa-folder fa-lg""></i> <label for=""Occult_Blood"">Occult Blood</label></label>
                    <ul>
                        <li>
                            <div class=""pretty p-switch"">
                                <input data-val=""true"" data-val-number=""The field OccultBlood must be a number."" id=""OccultBlood"" name=""OccultBlood"" type=""radio"" value=""1"">
                                <div class=""state p-success"">
                                    <label><b>Positive</b></label>
                                </div>
                            </div>

                        </li>
                        <li>
                            <div class=""pretty p-switch"">
                                <input checked=""checked"" id=""OccultBlood"" name=""OccultBlood"" type=""radio"" value=""2"">
                                <div class=""state p-success"">
                                    <label><b>Negative</b></label>
                                </div>
                            </div>
                        </li>
                    </ul>
                </div>
            </div>
            <div class=""row"">

                <div class=""col-md-2"">
                    <label><i class=""fa fa-folder fa-lg""></i> <label for=""SecondOpumTest"">SecondOpiumTest</label></label>
                    <ul>
                        <li>
                            <div class=""pretty p-switch"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-number=""The field SecondOpiumTest must be a number."" id=""SecondOpumTest"" name=""SecondOpumTest"" type=""radio"" value=""1"">
                                <div class=""state p-success"">
                                    <label><b>مثبت</b></label>
                                </div>
                            </div>

                        </li>
                        <li>
                            <div class=""pretty p-switch"">
                                <input class=""form-control ExaminationFormElement"" id=""SecondOpumTest"" name=""SecondOpumTest"" type=""radio"" value=""2"">
                                <div class=""state p-success"">
                                    <label><b>منفی</b></label>
                                </div>
                            </div>

                        </li>
                        <li>
                            <div class=""pretty p-switch"">
                                <input class=""form-control ExaminationFormElement"" id=""SecondOpumTest"" name=""SecondOpumTest"" type=""radio"" value=""3"">
                                <div class=""state p-success"">
                                    <label><b>انجام نداده</b></label>
                                </div>
                            </div>
                        </li>
                    </ul>

                </div>


                <div class=""col-md-3""></div>
                <div class=""col-md-3""></div>
            </div>
        </div>
    </div>
    <div class=""panel panel-primary"">
        <div class=""panel-heading"">Positive Medical History</div>
        <div class=""panel-body"">
            <div class=""row"">
                <div class=""col-md-3"">
                    <label><i class=""fa fa-folder fa-lg""> </i> Cardio Vascular</label>
                    <ul>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The CHF field is required."" id=""CHF"" name=""CHF"" type=""checkbox"" value=""true""><input name=""CHF"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <b><label for=""CHF"">CHF</label></b>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input checked=""checked"" class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The IHD field is required."" id=""IHD"" name=""IHD"" type=""checkbox"" value=""true""><input name=""IHD"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""IHD"">IHD</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input checked=""checked"" class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The HTN field is required."" id=""HTN"" name=""HTN"" type=""checkbox"" value=""true""><input name=""HTN"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""HTN"">HTN</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The MI field is required."" id=""MI"" name=""MI"" type=""checkbox"" value=""true""><input name=""MI"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""MI"">MI</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Arrhythmia field is required."" id=""Arrhythmia"" name=""Arrhythmia"" type=""checkbox"" value=""true""><input name=""Arrhythmia"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Arrhythmia"">Arrhythmia</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The DVT field is required."" id=""DVT"" name=""DVT"" type=""checkbox"" value=""true""><input name=""DVT"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""DVT"">DVT</label>
                                </div>
                            </div>

                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input data-val=""true"" data-val-required=""The CABG field is required."" id=""CABG"" name=""CABG"" type=""checkbox"" value=""true""><input name=""CABG"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""CABG"">CABG</label>
                                </div>
                            </div>

                        </li>
                    </ul>


                </div>
                <div class=""col-md-3"">
                    <label><i class=""fa fa-folder fa-lg""> </i> UROLOGY</label>
                    <ul>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The DIALYSIS field is required."" id=""DIALYSIS"" name=""DIALYSIS"" type=""checkbox"" value=""true""><input name=""DIALYSIS"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""DIALYSIS"">DIALYSIS</label>
                                </div>
                            </div>
                            <span class=""field-validation-valid"" data-valmsg-for=""DIALYSIS"" data-valmsg-replace=""true""></span>
                            <div id=""DialysisOptions"">
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The CRF field is required."" id=""CRF"" name=""CRF"" type=""checkbox"" value=""true""><input name=""CRF"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""CRF"">CRF</label>
                                </div>
                            </div>

                        </li>
                    </ul>
                </div>
                <div class=""col-md-3"">
                    <label><i class=""fa fa-folder fa-lg""> </i> Hormone</label>
                    <ul>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The DM field is required."" id=""DM"" name=""DM"" type=""checkbox"" value=""true""><input name=""DM"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""DM"">DM</label>
                                </div>
                            </div>

                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The HyperThyroidism field is required."" id=""HyperThyridism"" name=""HyperThyridism"" type=""checkbox"" value=""true""><input name=""HyperThyridism"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""HyperThyridism"">HyperThyroidism</label>
                                </div>
                            </div>

                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The HypoThyroidism field is required."" id=""HypoThyridism"" name=""HypoThyridism"" type=""checkbox"" value=""true""><input name=""HypoThyridism"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""HypoThyridism"">HypoThyroidism</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Hyperlipidemia field is required."" id=""Hyperlipigemia"" name=""Hyperlipigemia"" type=""checkbox"" value=""true""><input name=""Hyperlipigemia"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Hyperlipigemia"">Hyperlipidemia</label>
                                </div>
                            </div>

                        </li>
                    </ul>
                </div>
                <div class=""col-md-3"">
                    <label><i class=""fa fa-folder fa-lg""> </i> Nerurology</label>
                    <ul>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The MultipleSclerosis field is required."" id=""MultipleSclerosis"" name=""MultipleSclerosis"" type=""checkbox"" value=""true""><input name=""MultipleSclerosis"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""MultipleSclerosis"">MultipleSclerosis</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The CVA field is required."" id=""CVA"" name=""CVA"" type=""checkbox"" value=""true""><input name=""CVA"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""CVA"">CVA</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The TIA field is required."" id=""TIA"" name=""TIA"" type=""checkbox"" value=""true""><input name=""TIA"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""TIA"">TIA</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Epilepsy field is required."" id=""Epilepsy"" name=""Epilepsy"" type=""checkbox"" value=""true""><input name=""Epilepsy"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Epilepsy"">Epilepsy</label>
                                </div>
                            </div>
                        </li>
                    </ul>
                </div>
            </div>
            <div class=""row"">
                <div class=""col-md-3"">
                    <label><i class=""fa fa-folder fa-lg""> </i> Psychiatry</label>
                    <ul>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The PTSD field is required."" id=""PTSD"" name=""PTSD"" type=""checkbox"" value=""true""><input name=""PTSD"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""PTSD"">PTSD</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The PersonalityDisorder field is required."" id=""PersonalityDisorder"" name=""PersonalityDisorder"" type=""checkbox"" value=""true""><input name=""PersonalityDisorder"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""PersonalityDisorder"">PersonalityDisorder</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The MoodDisorder field is required."" id=""MoodDisorder"" name=""MoodDisorder"" type=""checkbox"" value=""true""><input name=""MoodDisorder"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""MoodDisorder"">MoodDisorder</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Substance Use Disorder(Addiction) field is required."" id=""Addiction"" name=""Addiction"" type=""checkbox"" value=""true""><input name=""Addiction"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Addiction"">Substance Use Disorder(Addiction)</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Depresseion field is required."" id=""Depresseion"" name=""Depresseion"" type=""checkbox"" value=""true""><input name=""Depresseion"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Depresseion"">Depresseion</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Mania field is required."" id=""Mania"" name=""Mania"" type=""checkbox"" value=""true""><input name=""Mania"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Mania"">Mania</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Dementia field is required."" id=""Dementia"" name=""Dementia"" type=""checkbox"" value=""true""><input name=""Dementia"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Dementia"">Dementia</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input data-val=""true"" data-val-required=""The OCD field is required."" id=""OCD"" name=""OCD"" type=""checkbox"" value=""true""><input name=""OCD"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""OCD"">OCD</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input data-val=""true"" data-val-required=""The SleepDisorder field is required."" id=""SleepDisorder"" name=""SleepDisorder"" type=""checkbox"" value=""true""><input name=""SleepDisorder"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""SleepDisorder"">SleepDisorder</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input data-val=""true"" data-val-required=""The Psychosis field is required."" id=""Psychosis"" name=""Psychosis"" type=""checkbox"" value=""true""><input name=""Psychosis"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Psychosis"">Psychosis</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input data-val=""true"" data-val-required=""The Anxiety(Panic, GAD, ...) field is required."" id=""Anxiety"" name=""Anxiety"" type=""checkbox"" value=""true""><input name=""Anxiety"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Anxiety"">Anxiety(Panic, GAD, ...)</label>
                                </div>
                            </div>
                        </li>

                    </ul>
                </div>
                <div class=""col-md-3"">
                    <label><i class=""fa fa-folder fa-lg""> </i> Hematology&amp;Oncology</label>
                    <ul>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Anemia field is required."" id=""Anemia"" name=""Anemia"" type=""checkbox"" value=""true""><input name=""Anemia"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Anemia"">Anemia</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Thalassemia field is required."" id=""Thalassemia"" name=""Thalassemia"" type=""checkbox"" value=""true""><input name=""Thalassemia"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Thalassemia"">Thalassemia</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Malignancy field is required."" id=""Malignancy"" name=""Malignancy"" type=""checkbox"" value=""true""><input name=""Malignancy"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Malignancy"">Malignancy</label>
                                </div>
                            </div>
                        </li>
                    </ul>
                </div>

                <div class=""col-md-3"">
                    <label><i class=""fa fa-folder fa-lg""> </i> Gastroenterology</label>
                    <ul>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Hepatits field is required."" id=""Hepatits"" name=""Hepatits"" type=""checkbox"" value=""true""><input name=""Hepatits"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Hepatits"">Hepatits</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The IBS field is required."" id=""IBS"" name=""IBS"" type=""checkbox"" value=""true""><input name=""IBS"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""IBS"">IBS</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The IBD field is required."" id=""IBD"" name=""IBD"" type=""checkbox"" value=""true""><input name=""IBD"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""IBD"">IBD</label>
                                </div>
                            </div>
                        </li>

                    </ul>
                </div>
                <div class=""col-md-3"">
                    <label><i class=""fa fa-folder fa-lg""> </i> Musculoskeletal</label>
                    <ul>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The PhysicalDisability field is required."" id=""PhysicalDisability"" name=""PhysicalDisability"" type=""checkbox"" value=""true""><input name=""PhysicalDisability"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""PhysicalDisability"">PhysicalDisability</label>
                                </div>
                            </div>
                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Amputation field is required."" id=""Amputation"" name=""Amputation"" type=""checkbox"" value=""true""><input name=""Amputation"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Amputation"">Amputation</label>
                                </div>
                            </div>
                        </li>
                    </ul>
                </div>
            </div>
            <div class=""row"">
                <div class=""col-md-3"">
                    <label><i class=""fa fa-folder fa-lg""> </i> Infectious</label>
                    <ul>

                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The TB field is required."" id=""TB"" name=""TB"" type=""checkbox"" value=""true""><input name=""TB"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""TB"">TB</label>
                                </div>
                            </div>

                        </li>
                    </ul>
                </div><div class=""col-md-3"">
                    <label><i class=""fa fa-folder fa-lg""> </i> pulmonary </label>
                    <ul>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The COPD field is required."" id=""COPD"" name=""COPD"" type=""checkbox"" value=""true""><input name=""COPD"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""COPD"">COPD</label>
                                </div>
                            </div>

                        </li>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The Asthma field is required."" id=""Asthma"" name=""Asthma"" type=""checkbox"" value=""true""><input name=""Asthma"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""Asthma"">Asthma</label>
                                </div>
                            </div>

                        </li>
                    </ul>
                </div>
                <div class=""col-md-3"">
                    <label><i class=""fa fa-folder fa-lg""> </i> Other</label>
                    <ul>
                        <li>
                            <div class=""pretty p-default p-thick p-pulse"">
                                <input class=""form-control ExaminationFormElement"" data-val=""true"" data-val-required=""The SurgeryBackground field is required."" id=""SurgeryBackground"" name=""SurgeryBackground"" type=""checkbox"" value=""true""><input name=""SurgeryBackground"" type=""hidden"" value=""false"">
                                <div class=""state p-success-o"">
                                    <label for=""SurgeryBackground"">SurgeryBackground</label>
                                </div>
                            </div>

                        </li>
                    </ul>
                </div>

                <div class=""col-md-3""></div>

            </div>
        </div>
    </div>
    <div class=""row"">
        <div class=""col-md-6"">
            <div class=""panel panel-primary"">
                <div class=""panel-heading"">Other Info</div>
                <div class=""panel-body"" style=""height:228px"">
                    <br>
                    <div class=""row"">
                        <div class=""col-md-4"">

                            <ul>
                                <li>
                                    <div class=""pretty p-default p-thick p-pulse"">
                                        <input class=""ExaminationFormElement"" data-val=""true"" data-val-required=""The Blind field is required."" id=""Blind"" name=""Blind"" type=""checkbox"" value=""true""><input name=""Blind"" type=""hidden"" value=""false"">
                                        <div class=""state p-success-o"">
                                            <label for=""Blind"">Blind</label>
                                        </div>
                                    </div>

                                </li>


                            </ul>

                        </div>

                        <div class=""col-md-4"">

                            <ul>
                                <li>
                                    <div class=""pretty p-default p-thick p-pulse"">
                                        <input class=""ExaminationFormElement"" data-val=""true"" data-val-required=""The HearingAids field is required."" id=""HearingAids"" name=""HearingAids"" type=""checkbox"" value=""true""><input name=""HearingAids"" type=""hidden"" value=""false"">
                                        <div class=""state p-success-o"">
                                            <label for=""HearingAids"">HearingAids</label>
                                        </div>
                                    </div>
                                </li>


                            </ul>

                        </div>
                        <div class=""col-md-4"">
                            <ul>
                                <li>
                                    <div class=""pretty p-default p-thick p-pulse"">
                                        <input class=""ExaminationFormElement"" data-val=""true"" data-val-required=""The WheelChair field is required."" id=""WheelChair"" name=""WheelChair"" type=""checkbox"" value=""true""><input name=""WheelChair"" type=""hidden"" value=""false"">
                                        <div class=""state p-success-o"">
                                            <label for=""WheelChair"">WheelChair</label>
                                        </div>
                                    </div>
                                </li>
                            </ul>
                        </div>
                    </div>

                    <div class=""row"">
                        <div class=""col-md-4"">
                            <ul>
                                <li>
                                    <div class=""pretty p-default p-thick p-pulse"">
                                        <input class=""ExaminationFormElement"" data-val=""true"" data-val-required=""The Cane field is required."" id=""Cane"" name=""Cane"" type=""checkbox"" value=""true""><input name=""Cane"" type=""hidden"" value=""false"">
                                        <div class=""state p-success-o"">
                                            <label for=""Cane"">Cane</label>
                                        </div>
                                    </div>
                                </li>
                            </ul>

                        </div>

                    </div>
                    <div class=""row"">
                        <div class=""col-md-8"">
                            <ul>
                                <li>
                                    <div class=""pretty p-default p-thick p-pulse"">
                                        <input checked=""checked"" class=""ExaminationFormElement"" data-val=""true"" data-val-required=""The توانایی انجام فعالیت های خود را دارد field is required."" id=""Ablity"" name=""Ablity"" type=""checkbox"" value=""true""><input name=""Ablity"" type=""hidden"" value=""false"">
                                        <div class=""state p-success-o"">
                                            <label for=""Ablity"">توانایی انجام فعالیت های خود را دارد</label>
                                        </div>
                                    </div>
                                </li>
                            </ul>
                        </div>
                    </div>
                    <div class=""row"">
                        <ul>
                            <li>
                                <div class=""col-md-4 col-sm-2"">
                                    <p style=""text-align:left"">HighRisk</p>
                                </div>
                                <div class=""col-md-4  col-sm-2"">
                                    <div class=""pretty p-switch"">
                                        <input class=""ExaminationFormElement"" data-val=""true"" data-val-number=""The field HighRisk must be a number."" data-val-required=""The HighRisk field is required."" id=""HighRisk"" name=""HighRisk"" type=""radio"" value=""1"">
                                        <div class=""state p-success"">
                                            <label><b>Yes</b></label>
                                        </div>
                                    </div>
                                </div>
                                <div class=""col-md-4 col-sm-2"">
                                    <div class=""pretty p-switch"">
                                        <input checked=""checked"" class=""ExaminationFormElement"" id=""HighRisk"" name=""HighRisk"" type=""radio"" value=""2"">
                                        <div class=""state p-success"">
                                            <label><b>No</b></label>
                                        </div>
                                    </div>
                                </div>
                            </li>
                        </ul>
                    </div>
                </div>
            </div>
        </div>
    </div>


<div class=""row"">
        <div class=""col-md-12"">
            <div class=""panel panel-primary"">
                <div class=""panel-heading"">Drug Info</div>

                <div class=""panel-body"">
                    <div id=""DrugInfo"">
                        <link href=""/Content/Gridmvc.css"" rel=""stylesheet"">
                        <link href=""/Content/gridBootstrap.css"" rel=""stylesheet"">
                        <script src=""/Scripts/gridmvc.js""></script>
");
            // Continues the stream exactly where the previous call stopped, inside the open Drug
            // Info divs, and then closes them, the form and the page. Swapping or removing either
            // call would leave tags unbalanced. Each history checkbox is followed by a hidden
            // input with the same name and the value false. With IHD rendered checked, the form
            // posts IHD=true and IHD=false, and the MVC binder takes the first value, true, for a
            // bool. With CHF unchecked, only CHF=false is sent. The scripts come after the form,
            // so when each one runs, the elements above it are already in the DOM.
            WriteLiteral(@"                        <div>
                            <div class=""grid-mvc"" data-lang=""en"" data-gridname="""" data-selectable=""true"" data-multiplefilters=""true"">
                                <div class=""grid-wrap"">
                                    <table class=""table table-striped grid-table"">

                                        <thead>
                                            <tr>
                                                <th class=""grid-header""><div class=""grid-header-title""><a href=""?examinationId=723188&amp;grid-column=DrugName&amp;grid-dir=0"">Drug Name</a></div></th>
                                                <th class=""grid-header""><div class=""grid-header-title""><a href=""?examinationId=723188&amp;grid-column=DrugForm&amp;grid-dir=0"">Drug Form</a></div></th>
                                                <th class=""grid-header""><div class=""grid-header-title""><a href=""?examinationId=723188&amp;grid-column=Dossage&amp;grid-dir=0"">Dosag</a></div></th>
                                                <th class=""grid-header"" style=""width:180px;""><div class=""grid-header-title""><span>Delete</span></div></th>
                                            </tr>

                                        </thead>
                                        <tbody>
                                            <tr class=""grid-row "">
                                                <td class=""grid-cell"" data-name=""DrugName"">Valsartan</td>
                                                <td class=""grid-cell"" data-name=""DrugForm"">CAPSULE 80 mg</td>
                                                <td class=""grid-cell"" data-name=""Dossage"">daily</td>
                                                <td class=""grid-cell"" data-name="""">
                                                    <b>
                                                        <a class=""btn btn-danger btn-sm"" onclick=""DeleteDrugInfo(265416)""><i class=""glyphicon glyphicon-trash""></i></a>
                                                    </b>
                                                </td>
                                            </tr>
                                            <tr class=""grid-row "">
                                                <td class=""grid-cell"" data-name=""DrugName"">Eplerenone</td>
                                                <td class=""grid-cell"" data-name=""DrugForm"">TABLET 25 mg</td>
                                                <td class=""grid-cell"" data-name=""Dossage"">daily</td>
                                                <td class=""grid-cell"" data-name="""">
                                                    <b>
                                                        <a class=""btn btn-danger btn-sm"" onclick=""DeleteDrugInfo(265417)""><i class=""glyphicon glyphicon-trash""></i></a>
                                                    </b>
                                                </td>
                                            </tr>
                                            <tr class=""grid-row "">
                                                <td class=""grid-cell"" data-name=""DrugName"">Atorvastatin</td>
                                                <td class=""grid-cell"" data-name=""DrugForm"">TABLET 20 mg</td>
                                                <td class=""grid-cell"" data-name=""Dossage"">daily</td>
                                                <td class=""grid-cell"" data-name="""">
                                                    <b>
                                                        <a class=""btn btn-danger btn-sm"" onclick=""DeleteDrugInfo(265418)""><i class=""glyphicon glyphicon-trash""></i></a>
                                                    </b>
                                                </td>
                                            </tr>
                                            <tr class=""grid-row "">
                                                <td class=""grid-cell"" data-name=""DrugName"">Omeprazole</td>
                                                <td class=""grid-cell"" data-name=""DrugForm"">CAPSULE, DELAYED RELEASE PELLETS 20 mg</td>
                                                <td class=""grid-cell"" data-name=""Dossage"">daily</td>
                                                <td class=""grid-cell"" data-name="""">
                                                    <b>
                                                        <a class=""btn btn-danger btn-sm"" onclick=""DeleteDrugInfo(265419)""><i class=""glyphicon glyphicon-trash""></i></a>
                                                    </b>
                                                </td>
                                            </tr>
                                            <tr class=""grid-row "">
                                                <td class=""grid-cell"" data-name=""DrugName"">Tamsulosin</td>
                                                <td class=""grid-cell"" data-name=""DrugForm"">CAPSULE, EXTENDED RELEASE, PELLETS 0.4 mg</td>
                                                <td class=""grid-cell"" data-name=""Dossage"">daily</td>
                                                <td class=""grid-cell"" data-name="""">
                                                    <b>
                                                        <a class=""btn btn-danger btn-sm"" onclick=""DeleteDrugInfo(265421)""><i class=""glyphicon glyphicon-trash""></i></a>
                                                    </b>
                                                </td>
                                            </tr>

                                        </tbody>
                                    </table>
                                    <div class=""grid-footer"">
                                    </div>

                                </div>
                            </div>

                        </div>






                    </div>
                </div>
            </div>
        </div>

    </div>
 
</form>
<link href=""/exam/ChangeColorTextbox.css"" rel=""stylesheet"">
<script src=""/exam/InputFile.js""></script>
<link href=""/exam/InputFile.css"" rel=""stylesheet"">
<script src=""/exam/ChangeTextBoxColor.js""></script>
<script src=""/exam/InsertDrugFrorPassenger.js""></script>
<script src=""/exam/SuccessFunctionForInsertDrugInfo.js""></script>
<script src=""/exam/DeleteOneItemDrugForPassenger.js""></script>
<script src=""/exam/FillAutoComplete.js""></script>





");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Filled by the page activator from the request's services before ExecuteAsync runs,
        /// because the RazorInject attribute marks it for injection. The private setter keeps other
        /// code from replacing it. This provider turns lambda expressions over the model into
        /// ModelExpression objects, which tag helpers use to read a property's name and value.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// Injected the same way before rendering. It builds URLs from the current request's
        /// routing data, so generated links follow the app's route configuration rather than fixed
        /// paths.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        /// <summary>
        /// Injected before rendering. It invokes view components by name or type and returns their
        /// rendered content, which a page can place inside its own markup.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        /// <summary>
        /// Injected before rendering. It serializes a value to JSON and returns it as HTML content,
        /// so a page can hand server data to inline script.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Injected before rendering and typed to object, the same model type the page declares.
        /// Its strongly typed members therefore see the model only as object. Helpers such as
        /// editors, labels and antiforgery fields come from here.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<
#nullable restore
#line (5,3)-(5,10) "K:\Projects\Hajj\WebAppHis\Areas\HIS\Views\Admissions\_ExaminationViewInfo.cshtml"
 object

#line default
#line hidden
#nullable disable
        > Html { get; private set; }
    }
}
#pragma warning restore 1591
