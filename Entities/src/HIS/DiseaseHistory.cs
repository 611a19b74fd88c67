/*
 * A tree of disease groups and histories, each with an optional image, linked to patients through
 * PatientDiseaseHistory. The tree is built through ParentId.
 */
using Entities.BaseEntities;
using Entities.LocationsEntities;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS
{
    /// <summary>
    /// تعریف گروه / سابقه بیماریها
    /// </summary>
    [Description("تعریف گروه / سابقه بیماریها")]
    public class DiseaseHistory : BaseEntity
    {
        [Key]
        public int Id { get; set; }
        public string DiseaseName { get; set; }

        /// <summary>
        /// The image bytes are mapped to a column of type image.
        /// </summary>
        [Column(TypeName = "image")]
        public byte[]? Image { get; set; }

        #region ارتباط خود ارجاعی
        /// <summary>
        /// ParentId is nullable: null marks a top-level group, and DiseaseHistories holds the rows
        /// whose ParentId points to this one.
        /// </summary>
        [ForeignKey("Parent")]
        public int? ParentId { get; set; }
        public virtual DiseaseHistory Parent { get; set; } // 1 : 1  
        public virtual ICollection<DiseaseHistory> DiseaseHistories { get; set; } // 1 : n  
        #endregion

        public virtual ICollection<PatientDiseaseHistory>? PatientDiseaseHistories { get; set; }


    }
}
