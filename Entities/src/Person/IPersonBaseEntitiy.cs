namespace Entities.Person;

/// <summary>
/// The personal fields that users and other people share.
/// </summary>
public interface IPersonBaseEntitiy
{
    string NationalCode { get; set; }
    string FirstName { get; set; }
    string LastName { get; set; }
    string FatherName { get; set; }
    DateTime BirthDate { get; set; }
    GenderType Gender { get; set; }
    MaritalStatus MaritalStatus { get; set; }
    EducationLevel EducationLevel { get; set; }
}
