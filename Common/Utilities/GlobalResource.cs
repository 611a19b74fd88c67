namespace Common.Utilities
{
    /// <summary>
    /// Messages the actions answer with.
    /// </summary>
    public static class GlobalResource
    {
        public const string RecordNotSaved = "ذخیره سازی انجام نشد. ورودی ها را بررسی نمایید.";
    }
}
