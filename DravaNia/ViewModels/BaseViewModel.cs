/*
 * Base for the view models. It raises PropertyChanged for bindings and exposes a LayoutState that
 * views can switch on. It also gives each view model a BackCommand that pops navigation and the
 * profile service read from StaticApi at construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DravaNia.Services;
using DravaNia.Helpers;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;

namespace DravaNia.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        private bool isEnabled;
        private LayoutState currentState;
        public bool IsEnabled
        {
            get => isEnabled;
            // This setter raises PropertyChanged on every set, even when the value is unchanged,
            // unlike SetProperty.
            set
            {
                isEnabled = value;
                NotifyPropertyChanged(nameof(IsEnabled));
            }
        }

        public AsyncCommand BackCommand { get; }

        public BaseViewModel()
        {
            // New view models start in Loading; a subclass that wants another initial state sets
            // it in its own constructor, which runs after this one.
            CurrentState = LayoutState.Loading;
            BackCommand = new AsyncCommand(NavPop);
            profileService = StaticApi.profileService;
        }

        private async Task NavPop()
        {
            await NavigationHelper.PopAsync();
        }

        public LayoutState CurrentState
        {
            get => currentState;
            set
            {
                currentState = value;
                NotifyPropertyChanged(nameof(CurrentState));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Services
        /// <summary>
        /// Gets or sets the profile service.
        /// </summary>
        public ProfileService profileService { get; set; }

        #endregion

        /// <summary>
        /// Returns false and notifies nothing when the new value equals the stored one by the
        /// default comparer, or when validateValue(old, new) returns false. Otherwise it runs
        /// onChanging, stores the value, runs onChanged and then notifies, so onChanged already
        /// sees the new value. Example: with backingStore 3, setting 3 returns false; setting 5
        /// with a validator requiring new &gt; old stores 5 and returns true.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanging = null, Action onChanged = null, Func<T, T, bool> validateValue = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            if (validateValue != null && !validateValue(backingStore, value))
                return false;

            onChanging?.Invoke();
            backingStore = value;
            onChanged?.Invoke();

            NotifyPropertyChanged(propertyName);
            return true;
        }
    }
}
