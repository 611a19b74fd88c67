using Microsoft.EntityFrameworkCore;

namespace Data.UnitOfWork
{
    public class GUnitOfWork<TContext>(TContext context) : IGUnitOfWork<TContext> where TContext : DbContext
    {
    }
}
