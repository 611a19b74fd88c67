/*
 * Shapes one row of the admission invoice list for JSON: patient, doctor, insurer and staff names,
 * money totals and status flags. The parameterless constructor leaves every property at its
 * default. The long constructor copies the query's values and widens long amounts to decimal. Each
 * JSON key is fixed by JsonPropertyName and is mostly a Persian label.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.HIS;


namespace ViewModels.HIS;


public class AdmissionInvoiceViewmodel
{
    /// <summary>
    /// A serializer or binder can create the object through this constructor and then fill it
    /// through setters.
    /// </summary>
    public AdmissionInvoiceViewmodel()
    {
    }

    /// <summary>
    /// One row of the invoice list as its query reads it (AdmissionInvoiceController.GetPaginateData).
    /// A patient with the unknown national code 0000000000 shows as "  ***  / " and the name given
    /// at admission. The payment type of the last payment has no field here.
    /// </summary>
    public AdmissionInvoiceViewmodel(long admissionId, int patientId, string fullName, string nationalCode, string doctorName,
        string persianVisitDate, AccountStatusType accountStatusType, long totalAmount, string insurerName1, string insurerName2,
        string provider1, int locationId, string provider2, string unknownPatientName, bool isActive, PaymentType paymentType,
        long payAmount, long paidAmounts, bool isCompleteAdmissionInfo, AdmissionType admissionType, string persianDischargeDate,
        long discountAmounts, bool isCompleteAdmission)
    {
        AdmissionId = admissionId;
        PatientID = patientId;
        // This is an exact string comparison, so a null, padded or shorter code falls back to
        // fullName.
        FullName = nationalCode == "0000000000" ? "  ***  / " + unknownPatientName : fullName;
        NationalCode = nationalCode;
        DoctorName = doctorName;
        PersianVisitDate = persianVisitDate;
        AccountStatusType = accountStatusType;
        // The long is widened implicitly to the nullable decimal, so this constructor never leaves
        // TotalAmount null. payAmount, paidAmounts and discountAmounts widen the same way below.
        TotalAmount = totalAmount;
        InsurerName1 = insurerName1;
        InsurerName2 = insurerName2;
        Provider1 = provider1;
        LocationId = locationId;
        Provider2 = provider2;
        IsActive = isActive;
        PayAmount = payAmount;
        PaidAmounts = paidAmounts;
        IsCompleteAdmissionInfo = isCompleteAdmissionInfo;
        AdmissionType = admissionType;
        PersianDischargeDate = persianDischargeDate;
        DiscountAmounts = discountAmounts;
        IsCompleteAdmission = isCompleteAdmission;
    }

    /// <summary>
    /// The long constructor does not set Row, PatientAmount, either insurer's share and total
    /// amounts, or Refund, so they stay 0 until the caller assigns them.
    /// </summary>
    [JsonPropertyName("ردیف")]
    public int Row { get; set; }
    /// <summary>
    /// Written under the key Id, so JSON consumers see no AdmissionId key.
    /// </summary>
    [JsonPropertyName("Id")]
    public long AdmissionId { get; set; }
    [JsonPropertyName("PatientID")]
    public int PatientID { get; set; }
    [JsonPropertyName("LocationId")]
    public int LocationId { get; set; }

    [JsonPropertyName("نام")]
    public string? FullName { get; set; }


    [JsonPropertyName("کل")]
    public decimal? TotalAmount { get; set; }//جمع کل مبلغ مربوط به آیتم های اماده پرداخت

    [JsonPropertyName("PatientAmount")]
    public decimal PatientAmount { get; set; }

    [Display(Name = "پرداختی ها/بستانکار")]
    [JsonPropertyName("بستانکار")]
    public decimal PaidAmounts { get; set; }

    [JsonPropertyName("سهم پایه")]
    public decimal Insurer1ShareAmount { get; set; }


    [JsonPropertyName("کل بیمه")]
    public decimal Insurer1TotalAmount { get; set; }

    [Display(Name = "قابل پرداخت ها/بدهکار")]
    [JsonPropertyName("بدهکار")]
    public decimal PayAmount { get; set; }

    [Display(Name = "تخفیف")]
    [JsonPropertyName("تخفیف")]
    public decimal DiscountAmounts { get; set; }

    [Display(Name = "بازپرداخت")]
    [JsonPropertyName("بازپرداخت")]
    public decimal Refund { get; set; }

    [JsonPropertyName("کل مکمل")]
    public decimal Insurer2TotalAmount { get; set; }

    [JsonPropertyName("سهم مکمل")]
    public decimal Insurer2ShareAmount { get; set; }

    [JsonPropertyName("پزشک")]
    public string? DoctorName { get; set; }

    [JsonPropertyName("کد ملی")]
    public string? NationalCode { get; set; }

    [JsonPropertyName("کارشناس")]
    public string Provider1 { get; set; }

    [JsonPropertyName("کارشناس دوم")]
    public string Provider2 { get; set; }

    [JsonPropertyName("پایه")]
    public string InsurerName1 { get; set; }

    [JsonPropertyName("مکمل")]
    public string InsurerName2 { get; set; }

    [JsonPropertyName("نسخه")]
    public string? PersianVisitDate { get; set; }

    [JsonPropertyName("ترخیص")]
    public string? PersianDischargeDate { get; set; }

    [JsonPropertyName("IsActive")]
    public bool IsActive { get; set; }

    [Display(Name = "تکمیل مراجعه")]
    [JsonPropertyName("IsCompleteAdmission")]
    public bool IsCompleteAdmission { get; set; }

    [Display(Name = "تکمیل پرونده")]
    [JsonPropertyName("IsCompleteAdmissionInfo")]
    public bool IsCompleteAdmissionInfo { get; set; }
    [JsonPropertyName("AdmissionType")]
    public AdmissionType AdmissionType { get; set; }
    /// <summary>
    /// An enum here, unlike the int in the inpatient model. It is written as a number unless the
    /// serializer is configured with a string enum converter.
    /// </summary>
    [JsonPropertyName("AccountStatusType")]
    public AccountStatusType AccountStatusType { get; set; }
}
