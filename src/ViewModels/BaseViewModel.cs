using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MIROVIO.Saints.Mobile.Models;

namespace MIROVIO.Saints.Mobile.ViewModels
{
    /// <summary>
    /// Base of the view models: a title, a busy flag and change notification.
    /// </summary>
    public class BaseViewModel : BaseObject
    {
        #region Fields

        private string title;
        private bool isBusy;

        #endregion

        #region Properties

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the field and announces the change; returns false, announcing nothing, when the
        /// value is the same.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            NotifyPropertyChanged(propertyName);
        }

        #endregion
    }
}
