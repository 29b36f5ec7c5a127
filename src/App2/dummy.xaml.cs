/*
 * Routes to one app section chosen by a string key passed at construction. The constructor stores
 * the key and shows a loading indicator, and OnAppearing then reads the key to push the matching
 * page. Four keys (Medical Labs, Inpatient History, Health Records, Orders) push nothing and only
 * show an alert. An unknown key just hides the indicator.
 */
using Garvotor;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class dummy : ContentPage
    {
        /// <summary>
        /// The section this page opens; each page keeps its own.
        /// </summary>
        string redirect;

        public dummy(string _redirect)
        {
            InitializeComponent();
            // The key must not be null, since ToString is called on it and would throw.
            redirect = _redirect.ToString();
            // The indicator is shown before the page appears. This method only hides it on
            // branches that push no page.
            UserDialogs.Instance.ShowLoading("Loading...");
        }


        /// <summary>
        /// Pushes the section and then takes this page off the stack, so Back from the section
        /// leaves instead of bringing this page back to push it again. Keys must match exactly,
        /// case included, and an unknown key navigates nowhere.
        /// </summary>
        protected override async void OnAppearing()
        {
            if (redirect == "Doctors")
            {
                await Navigation.PushAsync(new DoctorsList());
            }
            else if (redirect == "Medical Stores")
            {
                await Navigation.PushAsync(new MedicalstoreList());
            }

            else if (redirect == "Profile")
            {
                await Navigation.PushAsync(new UpdateProfile());
            }
            else if (redirect == "Hospitals")
            {
                await Navigation.PushAsync(new HospitalList());
            }

            else if (redirect == "Appointments")
            {
                // This key and "AppointmentTabbedpage" below both open the same page type.
                await Navigation.PushAsync(new AppointmentTabbedpage());

            }

            else if (redirect == "Medical Labs")
            {
                // The indicator is hidden first so it does not sit over the alert. The await holds
                // the method until OK is pressed, so removal below happens only after the alert
                // closes.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Info", "Workin in Progress ", "OK");
            }

            else if (redirect == "Inpatient History")
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Info", "Workin in Progress ", "OK");
            }

            else if (redirect == "Health Records")
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Info", "Workin in Progress ", "OK");
            }

            else if (redirect == "Orders")
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Info", "Workin in Progress ", "OK");
            }

            else if (redirect == "Change Password")
            {
                await Navigation.PushAsync(new ChangePassword());
            }

            else if (redirect == "AddAppointment")
            {
                await Navigation.PushAsync(new AddAppointmentMenuappointments());
            }
            else if (redirect == "AppointmentTabbedpage")
            {
                await Navigation.PushAsync(new AppointmentTabbedpage());
            }
            else if (redirect == "OutstandingMedicinesTABBEDPAGE")
            {
                await Navigation.PushAsync(new OutstandingMedicinesTABBEDPAGE());
            }
            else if (redirect == "MessagesPage")
            {
                await Navigation.PushAsync(new MessagesPage());
            }
            else if (redirect == "Notification")
            {
                await Navigation.PushAsync(new Notification());
            }
            else if (redirect == "About")
            {
                await Navigation.PushAsync(new AboutPage());
            }
            else
            {
                UserDialogs.Instance.HideLoading();
            }
            // The guard keeps this page from being removed when it is the only page on the stack.
            // For example, [Home, dummy] becomes [Home, dummy, DoctorsList] after the push (count
            // 3), and then [Home, DoctorsList]. On alert branches, [Home, dummy] becomes [Home],
            // returning to the caller.
            if (Navigation.NavigationStack.Count > 1)
            {
                Navigation.RemovePage(this);
            }
        }


    }
}
