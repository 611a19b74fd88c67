/*
 * Pairs a person id with a display full name; the parameterless constructor leaves both null.
 */
namespace Entities.Person;

public class PersonFullName
{
    public PersonFullName()
    {

    }

    public PersonFullName(string personId, string fullName)
    {

        PersonId = personId;
        FullName = fullName;
    }

    public string PersonId { get; set; }
    public string FullName { get; set; }
}
