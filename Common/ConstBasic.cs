namespace Common
{
    public static class ConstBasic
    {
        /// <summary>
        /// The first password of a user that an import makes.
        /// </summary>
        public const string DefalutPassword = "123456";
    }
}
