using Entities.IdentityEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace Data.IdentityMappings
{
    public static class IdentityMapping
    {
        /// <summary>
        /// Call after base.OnModelCreating of the Identity context: it moves the Identity tables to
        /// the UIS schema under their App* names and ties the custom navigations (User.Roles,
        /// User.Claims, Role.Users, Role.Claims) to the foreign keys Identity already declares, so
        /// no second relationship is inferred by convention.
        /// </summary>
        public static void ApplyCustomIdentityConfigs(this ModelBuilder builder)
        {
            builder.Entity<User>(e =>
            {
                e.ToTable("AppUsers", "UIS");
                e.HasMany(u => u.Roles).WithOne(ur => ur.User).HasForeignKey(ur => ur.UserId).IsRequired();
                e.HasMany(u => u.Claims).WithOne(uc => uc.User).HasForeignKey(uc => uc.UserId).IsRequired();
                e.HasOne(u => u.Locations).WithMany(l => l.Users).HasForeignKey(u => u.ParentLocationId).OnDelete(DeleteBehavior.Restrict);
                e.HasOne(u => u.ServicesEventRoles).WithMany(r => r.UsersEventRoles).HasForeignKey(u => u.ServicesEventRoleId).OnDelete(DeleteBehavior.Restrict);
            });

            builder.Entity<Role>(e =>
            {
                e.ToTable("AppRoles", "UIS");
                e.HasMany(r => r.Users).WithOne(ur => ur.Role).HasForeignKey(ur => ur.RoleId).IsRequired();
                e.HasMany(r => r.Claims).WithOne(rc => rc.Role).HasForeignKey(rc => rc.RoleId).IsRequired();
            });

            builder.Entity<UserRole>(e => e.ToTable("AppUserRoles", "UIS"));
            builder.Entity<UserClaim>(e => e.ToTable("AppUserClaims", "UIS"));
            builder.Entity<RoleClaim>(e => e.ToTable("AppRoleClaims", "UIS"));
            builder.Entity<IdentityUserLogin<string>>(e => e.ToTable("AppUserLogins", "UIS"));
            builder.Entity<IdentityUserToken<string>>(e => e.ToTable("AppUserTokens", "UIS"));
        }
    }
}
