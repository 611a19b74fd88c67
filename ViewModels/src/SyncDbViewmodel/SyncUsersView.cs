/*
 * A flat user record for syncing, keyed by a string Id. It carries names, codes, contact fields,
 * education level, gender, marital status and a nullable parent location id.
 */
using System;

namespace ViewModels.SyncDbViewmodel
{
    /// <summary>
    /// جدول مربوط به دیتای کاربران
    /// </summary>
    public class SyncUsersView
    {
        public string Id { get; set; }

        public string UserName { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }

        public string NationalCode { get; set; }
        public string RegisterationNo { get; set; }
        /// <summary>
        /// Not nullable: left unset it holds DateTime.MinValue, unlike SyncDoctorsView's nullable
        /// BirthDate.
        /// </summary>
        public DateTime BirthDate { get; set; }

        public string FatherName { get; set; }

        public string Bio { get; set; }

        public string Code { get; set; }
        public string Email { get; set; }
        public string NormalizedEmail { get; set; }
        public string PhoneNumber { get; set; }
        public string Description { get; set; }

        public int EducationLevel { get; set; }
        public int Gender { get; set; }

        public bool IsFirstLogin { get; set; }

        /// <summary>
        /// Nullable, so it can stay unset, unlike the other int fields here, which default to 0.
        /// </summary>
        public int? ParentLocationId { get; set; }

        public int MaritalStatus { get; set; }
    }
}
