using Entities.HIS;
using ViewModels.TurnRating;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.TurnRatings.Controllers;

public partial class TurnRatingReceptionController : BaseVELTEVEXController
{
    /// <summary>
    /// Saves the booking RenderTrun POST built or changed: a new one (Id 0) is added for the posted
    /// patient under the session's parent location; a stored one is updated, false when another
    /// user changed or deleted it meanwhile.
    /// </summary>
    private async Task<bool> TurnRatingSaveChangeForEdit(TurnRatingReception model, TurnRatingReceptionViewmodel viewmodel, int plid, bool stOrMe, string persianTurnDate, int patientId)
    {
        if (model.Id != 0)
            return await UpdateTurnRatingReception(model);
        model.ParentLocationId = plid;
        model.PatientId = patientId;
        await _Context.TurnRatingReception.AddAsync(model);
        await _Context.SaveChangesAsync();
        return true;
    }
}
