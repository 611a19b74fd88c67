/*
 * Lists four database providers with implicit values 0 to 3 and no display labels.
 */
namespace ViewModels.Settings;

public enum ActiveDatabase
{
    LocalDb,
    SqlServer,
    InMemoryDatabase,
    SQLite
}
