namespace Data.Dapper;

/// <summary>
/// Raw SQL Server access over ConnectionStrings:SqlServer; DapperRepository has no public queries
/// yet.
/// </summary>
public interface IDapperRepository
{
}
