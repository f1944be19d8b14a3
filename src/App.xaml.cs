/*
 * Keeps the shared Calendar.Instance date across app lifecycle changes. On sleep the date is
 * written to Application.Current.Properties under one key. On start and resume Load reads it back.
 * The splash page is set as the first page.
 */
using System;
using MIROVIO.Saints.Mobile.Services;
using MIROVIO.Saints.Mobile.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIROVIO.Saints.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {

        public App()
        {
            InitializeComponent();

            MainPage = new SplashScreenPage();
        }

        protected override void OnStart()
        {
            Load();
        }

        protected override void OnSleep()
        {
            if (Application.Current == null) { return; }

            // Load reads the date back from this same key.
            Application.Current.Properties[Constants.Miscellaneous.ApplicationDate] = Calendar.Instance.Date;
        }

        protected override void OnResume()
        {
            Load();
        }

        private void Load()
        {
            if (Application.Current == null) {
                return;
            }

            // If the key is missing, for example on a first launch, the calendar keeps its current
            // date.
            if (Application.Current.Properties.ContainsKey(Constants.Miscellaneous.ApplicationDate))
            {
                Calendar.Instance.Date = (DateTime)Application.Current.Properties[Constants.Miscellaneous.ApplicationDate];
            }
            
        }
    }
}
