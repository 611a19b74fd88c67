// Stand-in for the doctor list of another HIS (see Program.cs): answers computed from the request, not the real service.
namespace OutsideServices;

public static class OtherHisEndpoints
{
    /// <summary>
    /// Maps the stand-in's endpoints under /his.
    /// </summary>
    public static void MapOtherHis(this WebApplication app)
    {
    }
}
