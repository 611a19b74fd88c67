namespace Common
{
    /// <summary>
    /// Marks a class that the program's start registers as a transient service, under each
    /// interface it implements.
    /// </summary>
    public interface ITransientDependency
    {
    }
}
