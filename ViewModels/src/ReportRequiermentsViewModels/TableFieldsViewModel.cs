/*
 * Parameter bag handed to a table view. It carries route parts (area, controller, create, edit and
 * delete actions, and a data URL), view and form names, button access, a title, a location, up to
 * ten generic string fields, a message with a colour and an untyped object. The two constructors
 * fill different subsets. The short one sets a form name, a location and one field. The long one
 * sets a create action, a data URL, access, a title and up to ten fields. Neither sets actionEdit,
 * actionDelete, MessageColor or FieldObject, so these stay null unless assigned.
 */
namespace ViewModels.ReportRequiermentsViewModels
{
  public  class TableFieldsViewModel
    {
        public TableFieldsViewModel() { }
        
        /// <summary>
        /// For example, new TableFieldsViewModel("A", "C", "frm") gives TableViewName "_Table",
        /// LocationId 0, and LocationName, Field1 and Message all "". getUrl, actionCreate and
        /// TableTitle stay null.
        /// </summary>
        public TableFieldsViewModel(string areaName, string controllerName, string formName, int locationId = 0, string locationName = "", string field1 = "", string tableViewName = "_Table",string message = "")
        {
            this.area = areaName;
            this.controller = controllerName;
            this.LocationId = locationId;
            this.LocationName = locationName;
            this.TableViewName = tableViewName;
            this.FormName = formName;
            this.Field1 = field1;
            this.Message = message;
        }
        /// <summary>
        /// Parameter order matters. ActionCreate comes before GetUrl, and tableviewname has no
        /// default here. ActionCreateParameters sits between field2 and field3, so a positional
        /// caller passing field3 must first fill ActionCreateParameters. LocationId, LocationName
        /// and FormName are left at their defaults.
        /// </summary>
        public TableFieldsViewModel(string areaName, string controllerName,string ActionCreate,string GetUrl
            ,string tableviewname, string accseeBtn, string title,string field1, string field2 = "", string ActionCreateParameters = "", string field3 = "", string field4 = "", string field5 = "", string field6 = ""
            , string field7 = "", string field8 = "",string field9="",string field10="",string message="")
        {
            this.area = areaName;
            this.controller = controllerName;
            this.actionCreate = ActionCreate;
            this.actionCreateParameters = ActionCreateParameters;
            this.getUrl = GetUrl;
            this.TableViewName = tableviewname;
            this. AccessBtn = accseeBtn;
            this.TableTitle = title;
            this.Field1 = field1;
            this.Field2 = field2;
            this.Field3 = field3;
            this.Field4 = field4;
            this.Field5 = field5;
            this.Field6 = field6;
            this.Field7 = field7;
            this.Field8 = field8;
            this.Field9 = field9;
            this.Field10 = field10;
            this.Message = message;
        }
        /// <summary>
        /// area and controller are the only values that both constructors set.
        /// </summary>
        public string area { get; set; }
        public string controller { get; set; }

        public int LocationId { get; set; }
        public string LocationName { get; set; }


        public string actionCreate { get; set; }
        public string actionCreateParameters { get; set; }
        /// <summary>
        /// actionEdit and actionDelete are not assigned by either constructor.
        /// </summary>
        public string actionEdit { get; set; }
        public string actionDelete { get; set; }


        public string getUrl { get; set; }


        public string TableViewName { get; set; }
        public string FormName { get; set; }
        public string AccessBtn { get; set; }
        public string TableTitle { get; set; }
        public string Field1 { get; set; }

        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Field4 { get; set; }
        public string Field5 { get; set; }
        public string Field6 { get; set; }
        public string Field7 { get; set; }
        public string Field8 { get; set; }
        public string Field9 { get; set; }
        public string Field10 { get; set; }
        public string Message { get; set; }
        public string MessageColor { get; set; }


        /// <summary>
        /// FieldObject is typed as object, so a consumer must cast it back to whatever type was
        /// stored.
        /// </summary>
        public object FieldObject { get; set; }

    }
}
