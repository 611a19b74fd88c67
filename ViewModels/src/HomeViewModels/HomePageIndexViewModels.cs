/*
 * Bundles what the home page shows: the caller's IP address, the local applications, the training
 * files and the work table's visited pages.
 */
using Entities.Fava;
using Entities.HomeEntities;
using System.Collections.Generic;
using ViewModels.WorlkTableViewmodels;

namespace ViewModels.HomeViewModels
{
    public class HomePageIndexViewModels
    {
        public string IpAddress { get; set; }
        public IEnumerable<LocalApplications> LocalApps { get; set; }
        public IEnumerable<TrainingFile> TrainingFile { get; set; }
        public IEnumerable<WorkTableVisitedPagesIndexViewmodel> WorkTableVisitedPagesIndexViewmodel { get; set; }
    }
}
