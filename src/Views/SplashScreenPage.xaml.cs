/*
 * Splash page that creates its view model with the page and its navigation, binds it, and then
 * runs the view model's asynchronous initialization each time the page appears.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MIROVIO.Saints.Mobile.ViewModels;

namespace MIROVIO.Saints.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashScreenPage : ContentPage
    {
        SplashScreenViewModel viewModel;

        public SplashScreenPage()
        {
            InitializeComponent();

            viewModel = new SplashScreenViewModel(this, Navigation);
            BindingContext = viewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // This runs again on every appearance, not just the first, and base.OnAppearing has
            // already run before it.
            await viewModel.InitializeAsync();
        }
    }
}
