/*
 * Holds compile-time constants that pair each area name with a display name. Each display name is
 * a label with the private filter character appended. Because the label and the filter are both
 * constants, the concatenation is folded at compile time, so these values can appear in attribute
 * arguments and switch cases. The area names themselves carry no separator.
 */
namespace WebAppHis.Areas.Admin;


public static class AreaConstants
{
    #region Constants

    /// <summary>
    /// Private separator appended to every display name. Changing it changes all of them at once.
    /// Other assemblies that use these consts keep the old value until they are recompiled.
    /// </summary>
    const string filter = "|";

    /// <summary>
    /// Area name strings are compared as written, so their casing is kept exactly, as with "HIS"
    /// and "HISAdmin".
    /// </summary>
    public const string adminArea = "Admin";
    public const string adminAreaDisplayName = "مدیریت سامانه" + filter;

    public const string userPanelArea = "UserPanel";
    public const string userPanelAreaDisplayName = "پیشخوان کاربری"+ filter;

    public const string veltevexArea = "VELTEVEX";
    public const string veltevexAreaDisplayName = "سامانه مدیریت " + filter;

    public const string HRArea = "HumanResources";
    public const string HRAreaDisplayName = "مدیریت منابع انسانی" + filter;

    public const string HisArea = "HIS"; // Hospital Information System
    public const string HisAreaDisplayName = "مدیریت بیماران" + filter;

    public const string HisReportArea = "HisReports";
    public const string HisReportAreaDisplayName = "گزارشهای HIS" + filter;
    
    public const string HisAdminArea = "HISAdmin";
    public const string HisAdminAreaDisplayName = "تنظیمات HIS" + filter;

    public const string MethodWebSiteAare = "MethodWebSite";
    public const string MethodWebSiteAareDisplayName = "مدیریت خبری " + filter;

    public const string FavaArea = "Fava"; // Fava  فناوری اطلاعات
    public const string FavaAreaDisplayName = "مدیریت فناوری اطلاعات" + filter;

    public const string CrmArea = "CRM"; // Customer Relationship Management
    public const string CrmAreaDisplayName = "روابط عمومی" + filter;

    public const string DrugstoreArea = "Drugstore"; // مدیریت داروخانه
    public const string DrugstoreAreaDisplayName = "مدیریت داروخانه" + filter;

    public const string AssetsArea = "Assets"; // مدیریت کنترل اموال
    public const string AssetsAareDisplayName = "مدیریت کنترل اموال" + filter;
    
    public const string MedicalFilesArea = "MedicalFiles";  // پرونده پزشکی
    public const string MedicalFilesAreaDisplayName = "مدیریت مدراک پزشکی" + filter;

    public const string TurnRatingArea = "TurnRatings";
    public const string TurnRatingAreaDisplayName = "نوبت دهی " + filter;

    
    public const string InternalMessengerArea = "InternalMessenger";
    public const string InternalMessengerDisplayName = "پیامرسان" + filter;


    /// <summary>
    /// Only a display name is defined here, without a paired area name constant.
    /// </summary>
    public const string HelpDeskAareDisplayName = "مدیریت میزخدمت" + filter;

    #endregion

}
