namespace Entities.BaseEntities
{
    /// <summary>
    /// Marks the entities of the main database.
    /// </summary>
    public interface IEntity
    {
    }
}
