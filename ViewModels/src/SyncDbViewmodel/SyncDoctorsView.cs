/*
 * A flat doctor record used in syncing. BirthDate, DoctorJobId and BankId are nullable, so an
 * absent value stays null, while EducationLevel and Gender are plain ints that default to 0.
 */
using System;

namespace ViewModels.SyncDbViewmodel
{
    /// <summary>
    /// خروجی عملیات تست اتصال و عودت اطلاعات پزشکان جهت همسان سازی اطلاعات
    /// </summary>
    public class SyncDoctorsView
    {
        public int Id { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public DateTime? BirthDate { get; set; }
        public string NationalCode { get; set; }
        /// <summary>
        /// An int here, while SyncUsersView keeps its RegisterationNo as a string.
        /// </summary>
        public int RegisterationNo { get; set; }
        public string UserID { get; set; }
        public int? DoctorJobId { get; set; }
        public int? BankId { get; set; }
        public string FatherName { get; set; }
        public int EducationLevel { get; set; }
        public int Gender { get; set; }
        public string PhoneNumber { get; set; }
    }
}
