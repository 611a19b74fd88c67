/*
 * Flat read model of one admission row joined with patient, doctor, location, insurer and amount
 * data, with no logic or validation. Many values come in pairs, such as text dates beside DateTime
 * values and int codes beside name strings. The class keeps no link between the two halves of a
 * pair.
 */
namespace ViewModels.HIS.Views
{
    /// <summary>
    /// Has no attributes, so its JSON and any name-based mapping use the C# property names exactly,
    /// including the lower-case gender.
    /// </summary>
    public class AdmissionViewWithAmountView
    {
        /// <summary>
        /// Nullable amounts keep null apart from zero; C# lifted arithmetic makes a sum null when
        /// any operand is null, so TotalAmount + PayAmount with PayAmount null yields null unless
        /// ?? 0 is applied.
        /// </summary>
        public Nullable<decimal> TotalAmount { get; set; }
        public Nullable<decimal> PatientAmount { get; set; }
        public Nullable<decimal> Insurer1ShareAmount { get; set; }
        public Nullable<decimal> Insurer1TotalAmount { get; set; }
        public Nullable<decimal> PayAmount { get; set; }
        public Nullable<decimal> Insurer2TotalAmount { get; set; }
        public Nullable<decimal> Insurer2ShareAmount { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string NationalCode { get; set; }
        public int PatientID { get; set; }
        /// <summary>
        /// Janbaz code is text while its percent, city and location are nullable ints, so a row
        /// without those values holds nulls there.
        /// </summary>
        public string JanbazCode { get; set; }
        public Nullable<int> JanbazPercent { get; set; }
        public Nullable<int> JanbaziCityID { get; set; }
        public Nullable<int> JanbaziLocationId { get; set; }
        public string WorkPlace { get; set; }
        public string DoctorName { get; set; }
        public string DoctorNationalCode { get; set; }
        public string LocationName { get; set; }
        public int RegisterationNo { get; set; }
        /// <summary>
        /// AdmissionId is a long while PatientID, DoctorID and LocationID are ints, so copying it
        /// into an int can overflow past 2,147,483,647.
        /// </summary>
        public long AdmissionId { get; set; }
        public string Bimeh1 { get; set; }
        public string Bimeh2 { get; set; }
        public int AdmissionType { get; set; }
        /// <summary>
        /// Text dates such as PVisitDate stand beside DateTime values such as VisitDate further
        /// down, and each is set on its own.
        /// </summary>
        public string PVisitDate { get; set; }
        public string PDateIn { get; set; }
        public Nullable<int> PageNo { get; set; }
        public string InsuranceNo { get; set; }
        public string InsuranceSerialNo { get; set; }
        public string InsuranceNo2 { get; set; }
        public string InsuranceSerialNo2 { get; set; }
        public string InsurerName { get; set; }

        public Nullable<int> InsurerID2 { get; set; }
        /// <summary>
        /// gender is text while PTGender below is an int, so filtering and display read different
        /// fields.
        /// </summary>
        public string gender { get; set; }
        public string PInfoStartDate { get; set; }
        public string PInfoEndDate { get; set; }
        public string SessionQty { get; set; }
        public string PNextVisitDate { get; set; }
        public string PCompleteDate { get; set; }
        public string Title { get; set; }
        public string LetterSigner { get; set; }
        public string LetterNo { get; set; }
        public string PLetterDate { get; set; }
        public string Description { get; set; }
        public string Parent { get; set; }
        /// <summary>
        /// VisitDate and DateIn are non-nullable, so an unset value is DateTime.MinValue (year 1)
        /// rather than null; the other dates are nullable.
        /// </summary>
        public DateTime VisitDate { get; set; }
        public Nullable<DateTime> NextVisitDate { get; set; }
        public Nullable<DateTime> CompleteDate { get; set; }
        public Nullable<DateTime> InfoStartDate { get; set; }
        public Nullable<DateTime> InfoEndDate { get; set; }
        public Nullable<DateTime> LetterDate { get; set; }
        public int DoctorID { get; set; }
        public int LocationID { get; set; }
        public Nullable<int> ParentLocationID { get; set; }
        public DateTime DateIn { get; set; }
        public string SignerTitle { get; set; }
        public string PBirthDate { get; set; }
        public string ParentLocationDisplayName { get; set; }
        public string LocationDisplayName { get; set; }
        public string ProviderName { get; set; }
        public string RecordNo { get; set; }
        public string Address { get; set; }
        public string HomeTel { get; set; }
        public string PhoneNumber { get; set; }
        public string FatherName { get; set; }
        public int PTGender { get; set; }
        public string ReasonName { get; set; }
        public Nullable<int> AdmissionReasonID { get; set; }
        public string CertNo { get; set; }
        /// <summary>
        /// IsCompleteCase is a string that sits beside the bool IsComplete.
        /// </summary>
        public string IsCompleteCase { get; set; }
        public bool IsComplete { get; set; }
        public string JanbazOfficeName { get; set; }
        public string TechnicalManagerTitle { get; set; }
        public string TechnicalManagerName { get; set; }
        public string ManagerTitle { get; set; }
        public string ManagerName { get; set; }
        public bool HasNeedNextVisit { get; set; }
        public string ProviderID { get; set; }
        public Nullable<int> JanbazOfficeId { get; set; }
        public Nullable<int> InsurerID { get; set; }
        /// <summary>
        /// StartKM and EndKM are nullable ints, so EndKM - StartKM is null when either is missing;
        /// with 1200 and 1350 it gives 150.
        /// </summary>
        public Nullable<int> EndKM { get; set; }
        public string EndPoint { get; set; }
        public Nullable<int> StartKM { get; set; }
        public string StartPoint { get; set; }
        public bool IsActiveSe { get; set; }
        public bool IsActive { get; set; }
        public int AccountStatusType { get; set; }
        public string UnknownPatientName { get; set; }
        public Nullable<int> Insurer1Percent { get; set; }
        public string FullName { get; set; }
        public int VisitFamilyType { get; set; }
        public string ProviderName2 { get; set; }
        /// <summary>
        /// Nullable times of day, held apart from the nullable dates InfoStartDate and InfoEndDate.
        /// </summary>
        public Nullable<TimeSpan> InfoStartTime { get; set; }
        public Nullable<TimeSpan> InfoEndTime { get; set; }
        public Nullable<int> MissionQty { get; set; }
        public string FamilyRelationName { get; set; }
        public string PlaceOfServices { get; set; }
        public string MaritalStatusName { get; set; }
        public string EducationLevelName { get; set; }
        public string Isargar { get; set; }
        public string VisitFamilyTypeName { get; set; }
    }

}
