using Microsoft.EntityFrameworkCore;

namespace Data;

/// <summary>
/// The payroll server (PW) of the payslips: nothing is mapped, the payslip screen only takes its unit of work.
/// </summary>
public class PWDbContext(DbContextOptions<PWDbContext> options) : DbContext(options)
{
}
