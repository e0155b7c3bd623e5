/*
 * Declares a view model with no members beyond those of BaseViewModel.
 */
namespace DravaNia.ViewModels
{
	public class ReconnectingViewModel : BaseViewModel
	{
        public ReconnectingViewModel()
        {
        }
    }
}
