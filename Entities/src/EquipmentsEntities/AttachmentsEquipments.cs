/*
 * Describes an attachment, with an explicit Key on AttachmentID and an attachment type. It does
 * not derive from BaseEntity.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.EquipmentsEntities
{
    public class AttachmentsEquipments
    {
        [Key]
        public int AttachmentID { get; set; }
        public AttachmentType AttachmentTypes { get; set; }
    }
}
