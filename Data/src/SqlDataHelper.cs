using Entities.ReportsEntities;
using Microsoft.Data.SqlClient;
using System.Dynamic;
using System.Reflection;

namespace Data
{
    /// <summary>
    /// Plain ADO.NET access to another SQL Server (a location's own server), outside any
    /// DbContext.
    /// </summary>
    public static class SqlDataHelper
    {
        /// <summary>
        /// SQL Server authentication against database dbName on server ip. The sites' servers
        /// carry their own certificates, so the certificate is trusted as is.
        /// </summary>
        public static string CreateConnectionString(string dbName, string userName, string password, string ip)
        {
            return new SqlConnectionStringBuilder
            {
                DataSource = ip,
                InitialCatalog = dbName,
                UserID = userName,
                Password = password,
                TrustServerCertificate = true,
                MultipleActiveResultSets = true
            }.ConnectionString;
        }

        /// <summary>
        /// Runs sql (for a procedure: "name @p1 , @p2") with the given parameters and turns each
        /// row into one ReportsData point: columns whose names match a writable ReportsData property
        /// (case-insensitive; name, drilldown, y, id, data …) are copied into it, then the location,
        /// report and procedure fields are set from the arguments and InsertDate to now.
        /// </summary>
        public static async Task<List<ReportsData>> CollectionFromSqlAsync(this string connectionString, string sql, Dictionary<string, object> parameters, int locId, string locName, int reportId, string reportName, int procId)
        {
            var properties = typeof(ReportsData).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite).ToList();
            var result = new List<ReportsData>();
            foreach (IDictionary<string, object> columns in await connectionString.CollectionFromSql(sql, parameters))
            {
                var row = new ReportsData();
                foreach (var column in columns)
                {
                    var property = properties.FirstOrDefault(p => p.Name == column.Key)
                                   ?? properties.FirstOrDefault(p => string.Equals(p.Name, column.Key, StringComparison.OrdinalIgnoreCase));
                    if (property == null || column.Value == null)
                        continue;
                    var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(row, type == typeof(string) ? column.Value.ToString() : Convert.ChangeType(column.Value, type));
                }
                row.Id = 0;
                row.LocationID = locId;
                row.LocationName = locName;
                row.ReportID = reportId;
                row.ReportName = reportName;
                row.ProcedureID = procId;
                row.InsertDate = DateTime.Now;
                result.Add(row);
            }
            return result;
        }

        /// <summary>
        /// Runs sql with the given parameters and returns each row as a dynamic object whose
        /// members are the row's columns.
        /// </summary>
        public static async Task<IEnumerable<dynamic>> CollectionFromSql(this string connectionString, string sql, Dictionary<string, object> parameters)
        {
            var result = new List<dynamic>();
            await using var connection = new SqlConnection(connectionString);
            await connection.OpenAsync();
            await using var command = new SqlCommand(sql, connection);
            foreach (var parameter in parameters)
                command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
            await using var reader = await command.ExecuteReaderAsync();
            while (await reader.ReadAsync())
            {
                IDictionary<string, object> row = new ExpandoObject();
                for (var i = 0; i < reader.FieldCount; i++)
                    row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                result.Add(row);
            }
            return result;
        }
    }
}
