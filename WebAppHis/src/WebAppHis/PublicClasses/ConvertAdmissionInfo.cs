using Data;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;

namespace WebAppHis.PublicClasses
{
    /// <summary>
    /// Brings the letter information of the old table AdmissionInfo, which an admission points to
    /// through Admission.AdmissionInfoId (one row for many admissions), into AdmissionInformations,
    /// where each admission has a row of its own naming it (AdmissionId).
    /// </summary>
    public class ConvertAdmissionInfo(PortalDbContext context)
    {
        /// <summary>
        /// Gives each admission that points to an AdmissionInfo row and has no AdmissionInformations
        /// row a copy of that information; the number of rows made.
        /// </summary>
        public async Task<int> ConvertAdmissionInformations()
        {
            var rows = await context.Admissions
                .Where(w => w.AdmissionInfoId != null && w.AdmissionInformations == null)
                .Join(context.Set<AdmissionInfo>(), a => a.AdmissionInfoId, i => i.AdmissionInfoId, (a, i) => new { a.Id, Info = i })
                .ToListAsync();
            foreach (var row in rows)
            {
                var i = row.Info;
                context.AdmissionInformations.Add(new AdmissionInformations
                {
                    AdmissionId = row.Id,
                    Recepiant = i.Recepiant, InfoStartDate = i.InfoStartDate, InfoEndDate = i.InfoEndDate,
                    InfoStartTime = i.InfoStartTime, InfoEndTime = i.InfoEndTime, SessionQty = i.SessionQty,
                    HasNeedNextVisit = i.HasNeedNextVisit, NextVisitDate = i.NextVisitDate, Title = i.Title,
                    LetterSigner = i.LetterSigner, SignerTitle = i.SignerTitle, LetterNo = i.LetterNo, LetterDate = i.LetterDate,
                    CompleteDate = i.CompleteDate, IsComplete = i.IsComplete, BonyadCertNo = i.BonyadCertNo,
                    JanbazOfficeId = i.JanbazOfficeID, MissionQty = i.MissionQty, StartKM = i.StartKM, EndKM = i.EndKM,
                    StartPoint = i.StartPoint, EndPoint = i.EndPoint,
                    Description = i.Description, InsertBy = i.InsertBy, InsertDate = i.InsertDate, IsActive = i.IsActive
                });
            }
            await context.SaveChangesAsync();
            return rows.Count;
        }
    }
}
