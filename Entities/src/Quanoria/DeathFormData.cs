/*
 * Holds one death record: the person's names, birth date, national code, father's name, phone,
 * gender and nationality or passport. It also holds the death time, place and city, two images and
 * a free-text report.
 */
using Entities.BaseEntities;
using Entities.HIS;
using Entities.Person;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.Quanoria
{
    #nullable disable
    public class DeathFormData : BaseEntity
  {
    public int Id { get; set; }

    /// <summary>
    /// Only FirstName and LastName are Required, each 2 to 50 characters long. The display name
    /// here is FirstName, so an empty value yields the message with {0} replaced by FirstName.
    /// </summary>
    [Display(Name = "FirstName")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [MinLength(2)]
    [MaxLength(50)]
    public string FirstName { get; set; }

    [Display(Name = "نام خانوادگی")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [MinLength(2)]
    [MaxLength(50)]
    public string LastName { get; set; }

    [Display(Name = "تاریخ تولد")]
    public DateTime? BirthDate { get; set; }

    [Display(Name = "کد ملی")]
    [MaxLength(12)]
    public string NationalCode { get; set; }

    [Display(Name = "نام پدر")]
    [MaxLength(50)]
    public string FatherName { get; set; }

    [Display(Name = "تلفن ضروری 1")]
    [MaxLength(50)]
    public string TelNo1 { get; set; }

    [Display(Name = "جنسیت")]
    public GenderType Gender { get; set; }

    public DateTime? DeathTime { get; set; }

    public Nationality? Nationality { get; set; }

    [MaxLength(20)]
    public string PassportNo { get; set; }

    public DeathPlace? DeathPlace { get; set; }

    [MaxLength(50)]
    public string DeathCity { get; set; }

    [Column(TypeName = "image")]
    public byte[] PassportImage { get; set; }

    [Column(TypeName = "image")]
    public byte[] DeathImage { get; set; }

    public string Report { get; set; }
  }
}
