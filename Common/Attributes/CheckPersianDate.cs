namespace Common.Attributes
{
    public static class CheckPersianDate
    {
        /// <summary>
        /// Whether the text is empty or a Persian date yyyy/MM/dd that exists.
        /// </summary>
        public static bool IsValidFormat(string persianDate)
        {
            return new PersianDateAttribute().IsValid(persianDate);
        }
    }
}
