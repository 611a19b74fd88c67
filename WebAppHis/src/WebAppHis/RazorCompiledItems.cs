// Registers with MVC the first commit's compiled view classes (../AspNetCoreGeneratedDocument):
// one line a class that this project compiles, with the view path that class renders. A class
// that is still left out by a <Compile Remove> of WebAppHis.csproj has no line here. A class whose
// action asks for another name than its own (LocationDashbordSP's _DashboarSPTable0 is the _Table
// that Index names) is registered at the path asked for.

[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Assets_Views__ViewImports), "mvc.1.0.view", "/Areas/Assets/Views/_ViewImports.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Fava__ViewImports), "mvc.1.0.view", "/Areas/Fava/_ViewImports.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_HIS_Views_Admissions__ExaminationViewInfo), "mvc.1.0.view", "/Areas/HIS/Views/Admissions/_ExaminationViewInfo.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_HISAdmin_Views_MasterServiceInsuranceContracts_Index), "mvc.1.0.view", "/Areas/HISAdmin/Views/MasterServiceInsuranceContracts/Index.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_VELTEVEX_Views_InsuranceDemands__Table), "mvc.1.0.view", "/Areas/VELTEVEX/Views/InsuranceDemands/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_VELTEVEX_Views_InsuranceDemands__TableGroup), "mvc.1.0.view", "/Areas/VELTEVEX/Views/InsuranceDemands/_TableGroup.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_HISAdmin_Views_Car__Table), "mvc.1.0.view", "/Areas/HISAdmin/Views/Car/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_HISAdmin_Views_CarDriver__Table), "mvc.1.0.view", "/Areas/HISAdmin/Views/CarDriver/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_HISAdmin_Views_InsuranceBox__Table), "mvc.1.0.view", "/Areas/HISAdmin/Views/InsuranceBox/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_HISAdmin_Views_MasterServiceGroupCategories__Table), "mvc.1.0.view", "/Areas/HISAdmin/Views/MasterServiceGroupCategories/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Admin_Views_FinancialYear__Table), "mvc.1.0.view", "/Areas/Admin/Views/FinancialYear/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Admin_Views_LocationDashbordSP__DashboarSPTable0), "mvc.1.0.view", "/Areas/Admin/Views/LocationDashbordSP/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Admin_Views_LocationReports__Table), "mvc.1.0.view", "/Areas/Admin/Views/LocationReports/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.@_Areas_Admin_Views_PaymentDevices__Table), "mvc.1.0.view", "/Areas/Admin/Views/PaymentDevices/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_HIS_Views_AdmissionReasons__Table), "mvc.1.0.view", "/Areas/HIS/Views/AdmissionReasons/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_HIS_Views_PatientServiceAnswering__Table), "mvc.1.0.view", "/Areas/HIS/Views/PatientServiceAnswering/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Drugstore_Views_Home__TableInDocIndex), "mvc.1.0.view", "/Areas/Drugstore/Views/Warehouse/_TableInDocIndex.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_TurnRatings_Views_TurnRatingReception__TurnRatingTable), "mvc.1.0.view", "/Areas/TurnRatings/Views/TurnRatingReception/_TurnRatingTable.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_TurnRatings_Views_TurnRatingReception__QoutaTable), "mvc.1.0.view", "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_TurnRatings_Views_TurnRatingRKLots__LotsTable), "mvc.1.0.view", "/Areas/TurnRatings/Views/TurnRatingRKLots/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Assets_Views_GoodsUnits__Table), "mvc.1.0.view", "/Areas/Assets/Views/GoodsUnits/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_CRM_Views_Customer__Table), "mvc.1.0.view", "/Areas/CRM/Views/Customer/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Fava_Views_TrainingFile__Table), "mvc.1.0.view", "/Areas/Fava/Views/TrainingFile/_Table.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Assets_Views_Goods__GoodsTable), "mvc.1.0.view", "/Areas/Assets/Views/Goods/_GoodsTable.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Assets_Views_IncomeAssetsDocuments__IncomeTable), "mvc.1.0.view", "/Areas/Assets/Views/IncomeAssetsDocuments/_IncomeTable.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Assets_Views_Shops__ShopsTable), "mvc.1.0.view", "/Areas/Assets/Views/Shops/_ShopsTable.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Assets_Views_AssetsDocuments__ReasonsTable), "mvc.1.0.view", "/Areas/Assets/Views/AssetsDocuments/_ReasonsTable.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Areas_Assets_Views_IssuedAssetsDocuments__IssuedTable), "mvc.1.0.view", "/Areas/Assets/Views/IssuedAssetsDocuments/_IssuedTable.cshtml")]
