/*
 * Status enums for prescriptions and drug requests, which share labels but not numbers.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Numerics;

namespace Entities.Drugstores;
public enum PrescriptionStatusType
{
    [Display(Name = "پیش نویس")]
    Draft = 0,
    [Display(Name = "درخواست شده")]
    Requested = 1,
    [Display(Name = "لغو شده")]
    Canceled = 2,
    [Display(Name = "تایید شده")]
    Approved = 3,
    [Display(Name = "حذف شده")]
    Deleted = 4,
    [Display(Name = "رد شده")]
    Rejected = 5,
}
/// <summary>
/// Each state is numbered one lower than in PrescriptionStatusType, so casting between the two by
/// integer changes meaning. For example, PrescriptionStatusType.Approved (3) becomes
/// DrugsRequestStatusType.Deleted.
/// </summary>
public enum DrugsRequestStatusType
{
    [Display(Name = "درخواست شده")]
    Requested = 0,
    [Display(Name = "لغو شده")]
    Canceled = 1,
    [Display(Name = "تایید شده")]
    Approved = 2,
    [Display(Name = "حذف شده")]
    Deleted = 3,
    [Display(Name = "رد شده")]
    Rejected = 4,
}
