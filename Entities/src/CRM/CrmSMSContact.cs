/*
 * Enums for SMS contacts: the kind of recipient (customers 0, staff 1) and a message's Draft →
 * Sending → Sent progression, numbered 0–2.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.CRM;

public enum CrmSMSContactType
{
    [Display(Name = "مراجعین")]
    Customer = 0,
    [Display(Name = "همکاران")]
    Person = 1
}
public enum CrmStatusType
{
    [Display(Name = "پیش نویس")]
    Draft = 0,
    [Display(Name = "در حال ارسال")]
    Sending = 1,
    [Display(Name = "ارسال شده")]
    Sent = 2
}
