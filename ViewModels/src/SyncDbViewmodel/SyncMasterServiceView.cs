/*
 * A flat record of one service with a long Id and several names and codes. IsDrug is a nullable
 * bool, so it holds true, false or unset, and DrugForm is nullable. UserCode, RasaServiceCode,
 * BehdashtCode and IntegratedCode are independent strings.
 */
namespace ViewModels.SyncDbViewmodel
{
    public class SyncMasterServiceView
    {
        public long Id { get; set; }
        public string NationalCode { get; set; }
        public string ServiceName { get; set; }
        public string DisplayServiceName { get; set; }
        public bool IsGlobal { get; set; }
        public int GroupCategoryId { get; set; }
        public int SubCategoryId { get; set; }
        public bool? IsDrug { get; set; }
        public string LatinName { get; set; }
        public string PersianName { get; set; }
        public string GenericCode { get; set; }
        public int? DrugForm { get; set; }
        public string UserCode { get; set; }
        public string RasaServiceCode { get; set; }
        public string BehdashtCode { get; set; }
        public string IntegratedCode { get; set; }
    }
}
