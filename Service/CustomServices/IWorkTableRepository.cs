using ViewModels.HomeViewModels;

namespace Service.CustomServices
{
    /// <summary>
    /// The signed-in user's work table: the pages the user visits and the home page.
    /// </summary>
    public interface IWorkTableRepository
    {
        /// <summary>
        /// Records a visit of the signed-in user to the page, unless it is the user's latest one;
        /// false when nobody is signed in.
        /// </summary>
        Task<bool> CreateUserPageHistory(string title, string areaName, string controllerName, string actionName);

        /// <summary>
        /// The caller's IP address, the active linked applications and training files, and the
        /// user's latest visited pages.
        /// </summary>
        Task<HomePageIndexViewModels> GetHomePageAsync();
    }
}
