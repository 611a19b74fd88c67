using System.Collections.Generic;

namespace ViewModels.DynamicAccess
{
    /// <summary>
    /// یک متد کنترلر مشخص برای یک اکشن
    /// </summary>
    public class ActionViewModel
    {

        /// <summary>
        /// تشخیص نامن یا امن بودن
        /// </summary>
        public bool IsSecuredAction { get; set; }

        /// <summary>
        /// نام نمایشی متد
        /// </summary>
        public string ActionDisplayName { get; set; }
        /// <summary>
        /// Joined with a colon, e.g. ControllerId "Admin:Users" and ActionName "Index" give
        /// "Admin:Users:Index".
        /// </summary>
        public string ActionId => ControllerId + ":" + ActionName;
        public string ActionName { get; set; }
        public string ControllerId { get; set; }
        public IList<System.Attribute> ActionAttributes { get; set; }
    }
}
