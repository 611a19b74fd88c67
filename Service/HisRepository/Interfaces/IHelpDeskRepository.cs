using ViewModels.HelpDesk;

namespace Service.HisRepository.Interfaces
{
    public interface IHelpDeskRepository
    {
        /// <summary>
        /// The requests the signed-in user raised or that were referred to the signed-in user;
        /// only those of this status when it is not 0.
        /// </summary>
        Task<IEnumerable<HelpDeskCreateViewModel>> GetRequestWardUserLoged(int requestStatusType);

        /// <summary>
        /// One request with its wards' names and its referrals (RefersVM, with the role and the
        /// performer's name); null when there is none.
        /// </summary>
        HelpDeskCreateViewModel GetRequestWard(int id);
    }
}
