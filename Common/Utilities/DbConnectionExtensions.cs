using System.Data;
using System.Data.Common;

namespace Common.Utilities
{
    public static class DbConnectionExtensions
    {
        /// <summary>
        /// Opens the connection unless it is open already. A failed open is tried again, up to
        /// three tries a second apart; the third failure is thrown.
        /// </summary>
        public static void OpenWithRetry(this DbConnection connection)
        {
            for (var attempt = 1; connection.State != ConnectionState.Open; attempt++)
            {
                try
                {
                    connection.Open();
                }
                catch (DbException) when (attempt < 3)
                {
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
