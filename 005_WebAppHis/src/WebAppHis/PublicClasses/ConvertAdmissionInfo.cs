using Data;
using Microsoft.EntityFrameworkCore;

namespace WebAppHis.PublicClasses
{
    /// <summary>
    /// Brings the admissions' link to their letter information (Admission.AdmissionInfoId) in line
    /// with the AdmissionInformations rows, which name their admission.
    /// </summary>
    public class ConvertAdmissionInfo(PortalDbContext context)
    {
        /// <summary>
        /// Sets each admission's AdmissionInfoId to its AdmissionInformations row; the number of
        /// admissions changed.
        /// </summary>
        public async Task<int> ConvertAdmissionInformations()
        {
            var informations = await context.AdmissionInformations.AsNoTracking()
                .Select(s => new { s.Id, s.AdmissionId }).ToListAsync();
            var byAdmission = informations.GroupBy(g => g.AdmissionId).ToDictionary(g => g.Key, g => g.Max(m => m.Id));
            var admissionIds = byAdmission.Keys.ToList();
            var admissions = await context.Admissions.Where(w => admissionIds.Contains(w.Id)).ToListAsync();
            var changed = admissions.Where(w => w.AdmissionInfoId != byAdmission[w.Id]).ToList();
            foreach (var admission in changed)
                admission.AdmissionInfoId = byAdmission[admission.Id];
            await context.SaveChangesAsync();
            return changed.Count;
        }
    }
}
