/*
 * Code-behind for a profile-editing page that forwards two pickers' choices into an
 * EditProfileViewModel. The constructors differ only in the boolean they pass to the view model.
 * Choosing an education level resets the field-of-study state and shows that picker only for three
 * degree levels.
 */
using System;
using DravaNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfilePage : ContentPage
    {
        public EditProfilePage()
        {
            InitializeComponent();
            BindingContext = new EditProfileViewModel(true);
        }

        /// <summary>
        /// A call with any argument builds the view model with false, while the parameterless
        /// constructor passes true.
        /// </summary>
        public EditProfilePage(bool v)
        {
            InitializeComponent();
            BindingContext = new EditProfileViewModel(false);
        }
        private void EducationPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var eduStringdata = (sender as Picker).SelectedItem;
            // SelectedItem is null when the picker has no selection (index -1), so nothing is
            // reset then.
            if (eduStringdata != null)
            {
                (BindingContext as EditProfileViewModel).FieldOfStudyVisible = false;
                (BindingContext as EditProfileViewModel).SelectedFieldOfStudy = "Select";
                // The field-of-study picker forgets its choice too, so picking the same field
                // again is seen as a change.
                FieldOfStudyPicker.SelectedIndex = -1;
                (BindingContext as EditProfileViewModel).SelectedEducation = (string)eduStringdata;
               
                 // The comparison is exact, apostrophes included. Any other level keeps
                 // FieldOfStudyVisible false from the reset above.
                 if ((string)eduStringdata== "Bachelor's or Equivalent" || (string)eduStringdata == "Master's or Equivalent Level" || (string)eduStringdata== "Doctoral or Equivalent Level")
                {
                    (BindingContext as EditProfileViewModel).FieldOfStudyVisible = true;
                }
            }
        }
        private void FieldOfStudyPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var fieldStringdata = (sender as Picker).SelectedItem;
            // Setting SelectedIndex to -1 in the education handler raises this event with a null
            // item, and this check skips it.
            if (fieldStringdata != null)
            {
                (BindingContext as EditProfileViewModel).SelectedFieldOfStudy = (string)fieldStringdata;

            }

        }
      
    }
}
