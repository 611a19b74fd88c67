using System.Collections.Generic;

namespace ViewModels.DynamicAccess
{
    /// <summary>
    /// یک کلاس کنترلر همراه با متد های مشخص و همچنین فعال و غیر فعال مج امنیت تحت امنیت داینامیکی
    /// </summary>
    public class ControllerViewModel
    {
        public string AreaName { get; set; }
        public string AreaDisplayName { get; set; }
        /// <summary>
        /// A null AreaName is concatenated as empty, giving ":Home" for a controller named Home.
        /// </summary>
        public string ControllerId => AreaName + ":" +  ControllerName;
        public string ControllerName { get; set; }
        public string ControllerDisplayName { get; set; }
        /// <summary>
        /// Starts as an empty list, so adding actions needs no null check.
        /// </summary>
        public IList<ActionViewModel> MvcActions { get; set; } = new List<ActionViewModel>();
        public IList<System.Attribute> ControllerAttributes { get; set; }
    }
}
