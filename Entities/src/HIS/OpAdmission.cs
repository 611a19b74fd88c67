/*
 * Records one operation stay under an Admission: entry time, optional exit time, a main doctor,
 * optional standby and assistant doctors held as Doctors rows with int ids, up to three provider
 * users with string ids, and its service events.
 */
using Entities.IdentityEntities;

namespace Entities.HIS;

    public class OpAdmission : Entities.BaseEntities.BaseEntity
{


        public long Id { get; set; }
        public long AdmissionId { get; set; }
        public Admission Admission { get; set; }
        public DateTime DateIn { get; set; }
        /// <summary>
        /// Nullable, so an open stay with no exit time yet keeps null here.
        /// </summary>
        public DateTime? DateOut { get; set; }
        public int DoctorId { get; set; }
        public Doctors Doctors { get; set; }
        public int? StandbyId1 { get; set; }
        public Doctors Standby1 { get; set; }

        public int? StandbyId2 { get; set; }
        public Doctors Standby2 { get; set; }
        public int? AssistantId1 { get; set; }
        public Doctors Assistant { get; set; }
        /// <summary>
        /// User ids are strings, unlike the int ids used for the Doctors fields.
        /// </summary>
        public string ProviderId1 { get; set; }
        public User  Provider1 { get; set; }
        public string ProviderId2{ get; set; }
        public User  Provider2 { get; set; }
        public string ProviderId3{ get; set; }
        public User  Provider3 { get; set; }
        public ICollection<ServiceEvent> ServiceEvent { get; set; }
}
