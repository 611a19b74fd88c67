/*
 * Base person record with identity, contact and social details. Validation attributes require the
 * names, father name, birth place, birth date and phone number. National code, address and the
 * extra telephone numbers are optional.
 */
using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;

namespace Entities.Person;

public class PersonBaseEntity : BaseEntity, IPersonBaseEntitiy
{
    #region اطلاعات پایه

    #region مشخصات فردی

    public string? NationalCode { get; set; }

    [Required]
    [MinLength(2)]
    public string FirstName { get; set; }


    [Required]
    [MinLength(2)]
    public string LastName { get; set; }

    [MinLength(2)]
    [Required]
    public string FatherName { get; set; }

    [Required]
    public DateTime BirthDate { get; set; }

    [Required]
    [MinLength(2)]

    public string BirthPlace { get; set; }

    public GenderType Gender { get; set; }

    public string? Address { get; set; }

    #endregion

    #region اطلاعات تماس

    public string? HomeTel { get; set; }

    public string? TelNo1 { get; set; }

    /// <summary>
    /// Required, with at least 3 characters, unlike the two optional telephone fields above.
    /// </summary>
    [Required]
    [MinLength(3)]
    public string PhoneNumber { get; set; }

    #endregion

    #region اطلاعات اجتماعی

    public MaritalStatus MaritalStatus { get; set; }
    public EducationLevel EducationLevel { get; set; }

    #endregion

    #endregion
}
