using ViewModels.CommonViewModels;

namespace ViewModels.IHIOPatientIfo
{

    /// <summary>
    /// Title:
    /// CitizenResponseViewmodel
    /// Description:
    /// View Model
    /// </summary>
    public class CitizenResponseViewmodel : CommonViewmodel
    {
    }
}
