namespace Entities.HIS;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BaseEntities;
using Locations = LocationsEntities.Locations;

/// <summary>
/// پرونده بیماران
/// </summary>
[Description("پرونده بیماران")]
public class PatientRecords : BaseEntity
{
    #region Property

    /// <summary>
    /// One record number issued to a patient by one location; a patient may hold several, one per
    /// issuing centre.
    /// </summary>
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// کد ملی
    /// </summary>
    public string NationalCode { get; set; }

    /// <summary>
    /// شماره پرونده
    /// </summary>
    [Display(Name = "شماره پرونده")]
    public string RecordNo { get; set; }

    #region NavigationProperty

    #region Many-To-One

    /// <summary>
    /// کلید شماره مرکز صادر کننده پرونده
    /// </summary>
    public int LocationID { get; set; }

    /// <summary>
    /// مرکز صادر کننده پرونده
    /// </summary>
    public Locations Locations { get; set; }
    /// <summary>
    /// کلید شماره بیمار
    /// </summary>
    public int PatientID { get; set; }

    /// <summary>
    /// شماره بیمار
    /// </summary>
    public Patient Patient { get; set; }

    #endregion

    #endregion
    #endregion
}
