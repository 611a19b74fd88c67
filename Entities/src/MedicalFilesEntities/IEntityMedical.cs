namespace Entities.MedicalFilesEntities;

/// <summary>
/// Marks the entities of the medical files database; its context registers every class that
/// implements it.
/// </summary>
public interface IEntityMedical
{
}
