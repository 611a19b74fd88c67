/*
 * Reads the SqlServer connection string from configuration and offers helpers that open a fresh
 * SqlConnection, run a delegate on it and close it.
 */
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;

namespace Data.Dapper;
public class DapperRepository : IDapperRepository, IDisposable
{
    private readonly string _connectionString;
    public DapperRepository(IConfiguration configuration)
    {
        _connectionString = configuration.GetConnectionString("SqlServer");
    }

    private void ExecuteCommand(string connection, Action<SqlConnection> task)
    {
        // The using declaration disposes the connection when the method returns, even if the task
        // throws.
        using var instance = new SqlConnection(connection);
        instance.Open();
        task(instance);
    }
    private static T ExecuteCommand<T>(string connection, Func<SqlConnection, T> task)
    {
        using var instance = new SqlConnection(connection);
        instance.Open();
        return task(instance);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}
