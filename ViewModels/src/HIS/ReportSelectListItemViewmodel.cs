/*
 * Pairs an integer id with display text for report select lists.
 */
namespace ViewModels.HIS;

public class ReportSelectListItemViewmodel
{
    public int Id { get; set; }

    public string DisplayName { get; set; }
}
