/*
 * The constructor and Initialize have empty bodies, so it carries only what BaseViewModel
 * supplies.
 */
namespace MIROVIO.Saints.Mobile.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        #region Constructors

        public MainViewModel()
        {
            
        }
        #endregion

        #region Methods

        internal void Initialize()
        {

        }
        #endregion
    }
}
