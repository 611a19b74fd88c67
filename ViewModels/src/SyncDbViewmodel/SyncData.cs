namespace ViewModels.SyncDbViewmodel
{
    /// <summary>
    /// مشخص کردن این که دیتابیس کلاینت با اینترنت همگام سازی داشته یا خیر
    /// جهت کاهش تعداد دفعات چک کردن همسان سازی
    /// </summary>
    public class SyncData
    {
        public int Id { get; set; }
        public bool HasDataToSync { get; set; }
        /// <summary>
        /// Kept as a string, so ordering and parsing depend on its text format.
        /// </summary>
        public string InsertDate { get; set; }
        public int VersionNo { get; set; }
    }
}
