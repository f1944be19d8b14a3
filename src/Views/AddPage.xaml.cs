/*
 * Xamarin.Forms page that binds to its own AddViewModel and calls its Initialize whenever the page
 * appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MIROVIO.Saints.Mobile.ViewModels;

namespace MIROVIO.Saints.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPage : ContentPage
    {
        private AddViewModel viewModel;

        public AddPage()
        {
            InitializeComponent();

            viewModel = new AddViewModel();
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Fires on every appearance, so returning to the page reinitializes the same view
            // model.
            viewModel.Initialize();
        }
    }
}
