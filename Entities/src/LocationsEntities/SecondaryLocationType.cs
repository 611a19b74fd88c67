/*
 * Top-level kinds are multiples of 1000; child members add a small offset to a hundreds base, so
 * Room = 1+100 gives 101.
 */
namespace Entities.LocationsEntities;

public enum SecondaryLocationType
{
    
    Parent =0,
    ward = 1000,
    Room = 1+100,           // 101
    Bed = 2+100,            // 102
    Clinic = 2000 ,
    HeartClinic = 1+200,    // 201
    EyeClinic = 2+200,      // 202
    Ortez = 3000 ,
    Drgs = 4000 ,
    Imaging = 5000,
    Rad = 1+500,            // 501
    Sono = 2+500,           // 502
    MRI = 3+500,            // 503
    CT = 4+500,             // 504

    Lab = 600,
    BloodBank = 6001,

    
    Phisio = 7000
}
