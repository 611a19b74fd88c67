/*
 * Settings for a SQL Server distributed cache: the connection string, table name and schema name.
 */
namespace ViewModels.Settings
{
    public class DistributedSqlServerCacheOptions
    {
        public string ConnectionString { get; set; }
        public string TableName { get; set; }
        public string SchemaName { get; set; }
    }
}
