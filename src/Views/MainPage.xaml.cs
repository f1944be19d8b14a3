/*
 * Tabbed main screen that binds to its own MainViewModel, selects a tab whenever a
 * DisplayTabbedPage message arrives, and initializes the view model each time it appears.
 */
using System;
using System.Linq;
using MIROVIO.Saints.Mobile.Enumerations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIROVIO.Saints.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : TabbedPage
    {
        private ViewModels.MainViewModel viewModel;

        public MainPage()
        {
            InitializeComponent();

            viewModel = new ViewModels.MainViewModel();
            BindingContext = viewModel;

            MessagingCenter.Subscribe<object, Enumerations.Page>(this, Constants.Messaging.DisplayTabbedPage, (sender, page) =>
            {
                // The message may arrive off the UI thread, so the tab change is posted to the
                // main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The enum value is used as a zero-based child index, so enum order must match
                    // tab order; an out-of-range value makes ElementAt throw.
                    CurrentPage = Children.ElementAt((int) page);
                });
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewModel.Initialize();
        }
    }
}
