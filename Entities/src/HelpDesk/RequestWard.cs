/*
 * Entity for one ward's request to another ward. It holds a title, part number, priority, status,
 * completion flag and optional visit date. The requesting and receiving wards appear only as
 * integer ids, with no navigation properties in this class.
 */
using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;

namespace Entities.HelpDesk;

/// <summary>
/// A help-desk request from one ward to another, with its referrals.
/// </summary>
public class RequestWard : BaseEntity
{
    public int RequestWardID { get; set; }

    [Display(Name = "عنوان")]
    public string Title { get; set; }

    [Display(Name = "بخش درخواست کننده")]
    public int DemanderWardID { get; set; }

    [Display(Name = "بخش گیرنده")]
    public int RecepterWardID { get; set; }

    [Display(Name = "شماره قطعه")]
    public int PartNo { get; set; }

    public RequestPriorityType RequestPriorityType { get; set; }
    public RequestStatusType RequestStatusType { get; set; }

    public bool IsComplete { get; set; }
    public DateTime? VisitDate { get; set; }

    public List<RequestWardRefer> RequestWardRefers { get; set; }
}
