/*
 * Page that owns one SearchViewModel as its binding context, has it initialized again each time
 * the page appears, and hands each tapped list item to the view model's select command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MIROVIO.Saints.Mobile.ViewModels;

namespace MIROVIO.Saints.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        private SearchViewModel viewModel;

        public SearchPage()
        {
            InitializeComponent();

            viewModel = new SearchViewModel();
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Called on every appearance, not only the first, so whatever Initialize sets up is
            // redone each time the page comes back into view.
            viewModel.Initialize();
        }

        /// <summary>
        /// A tapped row shows the day of its first name.
        /// </summary>
        private void OnFirstnameTapped(object sender, ItemTappedEventArgs e)
        {
            // e.Item is the bound item of the tapped row, passed as the command parameter as it
            // is.
            viewModel.SelectFirstnameCommand.Execute(e.Item);
        }
    }
}
