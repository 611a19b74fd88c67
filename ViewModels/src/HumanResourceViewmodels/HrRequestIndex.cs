using Entities.Hr;

namespace ViewModels.HumanResourceViewmodels;

/// <summary>
/// Pairs a request type with the button value that picks it on the index page.
/// </summary>
public class HrRequestIndex
{
    public HrRequestType HrRequestType { get; set; }
    public string        ButtonValue   { get; set; }
}
