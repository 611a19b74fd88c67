/*
 * Flat views for pre-travel medical screening of travellers. ExamDrugView holds one prescribed
 * drug with the person, group and hotel details. ExamServiceView holds one examination: vital
 * signs, lab results, a long set of yes/no condition flags, diet and mobility needs, and the
 * commission outcome. ExamView holds a traveller's registration record. ExaminationsView bundles
 * one ExamView, one ExamServiceView and their drug list. All members are plain auto-properties,
 * and none contain logic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ViewModels.QuanoriaViews
{
    /// <summary>
    /// One drug row. Person and hotel fields are repeated on every row, so a list of drugs for one
    /// person carries the same values many times.
    /// </summary>
    public class ExamDrugView
    {
        public int DrugId { get; set; }
        public string NationalCode { get; set; }
        public string DrugName { get; set; }
        public string DosageForm { get; set; }

        /// <summary>
        /// Strengh and Dossage are strings, so amounts like "500 mg" are kept as entered without
        /// parsing.
        /// </summary>
        public string Strengh { get; set; }
        public string Dossage { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        /// <summary>
        /// KarevanNo is an int here and in ExamServiceView but an int? in ExamView. Copying from
        /// ExamView needs a null check, or an unset value becomes 0.
        /// </summary>
        public int KarevanNo { get; set; }
        public string ManagerName { get; set; }
        public string ManagerFamily { get; set; }
        public string HotelMedina { get; set; }
        public string City { get; set; }
        public string HotelMecca { get; set; }
    }
    public class ExamServiceView
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        /// <summary>
        /// The explicit "= false" initializers give the same value a bool gets by default. They
        /// change nothing at runtime.
        /// </summary>
        public bool IsEdit { get; set; } = false;
        public string NationalCode { get; set; }
        public int PassengerId { get; set; }
        /// <summary>
        /// Blood pressure values are doubles, while FBS, Hb and Cr are floats. Mixing them in
        /// arithmetic promotes to double.
        /// </summary>
        public double Sys { get; set; }
        public double Dis { get; set; }
        public float FBS { get; set; }
        public float Hb { get; set; }
        public float Cr { get; set; }
        /// <summary>
        /// Each condition is a non-nullable bool, so "not answered" and "no" both read as false.
        /// </summary>
        public bool CRF { get; set; }
        public bool DM { get; set; }
        public bool HyperThyridism { get; set; }
        public bool HypoThyridism { get; set; }
        public bool CHF { get; set; }
        public bool IHD { get; set; }
        public bool HTN { get; set; }
        public bool MI { get; set; }
        public bool Arrhythmia { get; set; }
        public bool DVT { get; set; }
        public bool CABG { get; set; }
        public bool DIALYSIS { get; set; }
        public bool MultipleSclerosis { get; set; }
        public bool Alzhaimer { get; set; }
        public bool Dementia { get; set; }
        public bool CVA { get; set; }
        public bool TIA { get; set; }
        public bool Epilepsy { get; set; }
        public bool Anemia { get; set; }
        public bool Thalassemia { get; set; }
        public bool Malignancy { get; set; }
        public bool PTSD { get; set; }
        public bool PersonalityDisorder { get; set; }
        public bool MoodDisorder { get; set; }
        public bool Addiction { get; set; }
        public bool Cirrhosis { get; set; }
        public bool Hepatits { get; set; }
        public bool IBS { get; set; }
        public bool IBD { get; set; }
        public bool PhysicalDisability { get; set; }
        public bool Amputation { get; set; }
        public bool TB { get; set; }
        public bool SurgeryBackground { get; set; } = false;
        public string Descriptions { get; set; }
        public bool HighRisk { get; set; } = false;
        public bool DietFoodDordinary { get; set; } = false;
        public bool DietFoodLowFat { get; set; } = false;
        public bool DietFoodLowSalt { get; set; } = false;
        public bool DietFootWhiteMeat { get; set; } = false;
        public bool Blind { get; set; }
        public bool WheelChair { get; set; }
        public bool HearingAids { get; set; }
        public bool Cane { get; set; }
        /// <summary>
        /// Only this flag carries a Display label. The others show their property names when
        /// rendered through display helpers.
        /// </summary>
        [Display(Name = "توانایی انجام فعالیتهای خود را دارد")]
        public bool Ablity { get; set; }
        /// <summary>
        /// Status is nullable, so a record without a status keeps null rather than 0.
        /// </summary>
        public int? Status { get; set; }
        /// <summary>
        /// CommisionResult has three states: null means no decision yet, and true or false is the
        /// outcome.
        /// </summary>
        public bool? CommisionResult { get; set; } = null;
        public string DoctorCommentForCommission { get; set; }
        public bool Hyperlipigemia { get; set; }

        public bool COPD { get; set; }
        public bool Asthma { get; set; }
        public bool Depresseion { get; set; }
        public bool Mania { get; set; }
        /// <summary>
        /// Lab and measurement values are nullable, so null marks "not measured" and stays distinct
        /// from a real 0 reading.
        /// </summary>
        public int? TG { get; set; }
        public double? HbA1C { get; set; }
        public int? chol { get; set; }
        public int? PLT { get; set; }
        public int? bun { get; set; }
        public int? HBSAg { get; set; }
        public int? OccultBlood { get; set; }
        public int? MMSE { get; set; }
        public int? PulseRate { get; set; }

        public double? Height { get; set; }
        public double? Weight { get; set; }

        public bool OCD { get; set; }
        public bool Psychosis { get; set; }
        public bool SleepDisorder { get; set; }
        public bool Anxiety { get; set; }
        /// <summary>
        /// These string fields hold test results by name, separate from the numeric OccultBlood and
        /// HBSAg values above.
        /// </summary>
        public string OpumTestName { get; set; }
        public string SecondOpumTestName { get; set; }
        public string OccultBloodName { get; set; }
        public string HBSAgName { get; set; }
        public string EKGName { get; set; }
        public string CXRName { get; set; }
        public int KarevanNo { get; set; }
        public string ManagerName { get; set; }
        public string ManagerFamily { get; set; }
        public string HotelMedina { get; set; }
        public string City { get; set; }
        public string HotelMecca { get; set; } 

    }
    /// <summary>
    /// One traveller's registration record, with many byte and short codes. A byte holds only 0 to
    /// 255, so any code stored in those fields must fit that range.
    /// </summary>
    public class ExamView
        
    {
        
        public long ID { get; set; }
        public int KarevanID { get; set; }
        public int PassengerCode { get; set; }
        public byte PassengerTypeID { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string fathername { get; set; }
        public string OldFamily { get; set; }
        public byte MarriageStatus { get; set; }
        public string idno { get; set; }
        /// <summary>
        /// BirthDate is an int, not a DateTime, while persiandate is a separate string. Nothing
        /// here converts between them.
        /// </summary>
        public int BirthDate { get; set; }
        public string birthplace { get; set; }
        public int JobID { get; set; }
        public short EducationID { get; set; }
        public int? Religion { get; set; }
        public byte HajCount { get; set; }
        public byte HajTypeID { get; set; }
        public long RelationID { get; set; }
        public byte Sex { get; set; }
        public string telcode { get; set; }
        public string tel { get; set; }
        public string cell { get; set; }
        public string Address { get; set; }
        public string JobTel { get; set; }
        public string JobAddress { get; set; }
        public int PostalCode { get; set; }
        public int? RelatedPassengerCode { get; set; }
        public int UserID { get; set; }
        public int PassengerStepID { get; set; }
        public string NationalCode { get; set; }
        public byte? MarjaaID { get; set; }
        public string serialno { get; set; }
        public string email { get; set; }
        public short? Nationality { get; set; }
        public byte EsarID { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// InsertDateTime is a nullable DateTime, so a record without an insert time keeps null.
        /// </summary>
        public DateTime? InsertDateTime { get; set; }
        public string persiandate { get; set; }
        public string Disease { get; set; }
        public string Receptioncode { get; set; }
        public int? KarevanNo { get; set; }
        public string ManagerName { get; set; }
        public string ManagerFamily { get; set; }
        public string City { get; set; }
        public string MeccaHouse { get; set; }
        public string HotelMecca { get; set; }
        public string MedinehHouse { get; set; }
        public string HotelMedinah { get; set; }
        public int? RevisionId { get; set; }
    }
    /// <summary>
    /// Groups one traveller's registration, examination and drugs.
    /// </summary>
    public class ExaminationsView
    {
        /// <summary>
        /// ExamView and ExamServiceView have no initializer and are null until set.
        /// </summary>
        public ExamView ExamView { get; set; }
        public ExamServiceView ExamServiceView { get; set; }
        /// <summary>
        /// ExamDrugViews starts as an empty list, so it can be enumerated or appended to at once
        /// unless it is later set to null.
        /// </summary>
        public List<ExamDrugView> ExamDrugViews { get; set; }=new List<ExamDrugView>();
    }
}
