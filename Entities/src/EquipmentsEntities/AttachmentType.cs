/*
 * Kinds of peripheral attached to a device. They are numbered 1–12 with Other at 50, so 13–49 are
 * free and default 0 matches no member.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.EquipmentsEntities
{
    public enum AttachmentType
    {
        Monitor = 1,
        Printer = 2,
        Scanner = 3,
        Speaker = 4,
        HDDExt = 5,
        FDDExt = 6,
        DVDExt = 7,
        Keyboard = 8,
        Mouse = 9,
        Wifi = 10,
        Lan = 11,
        OTG = 12,
        Other = 50,
    }
}
