/*
 * Shows one doctor's full record, fetched from the portal by the doctor id the page is built with.
 * The constructor stores the id and raises the loading dialog before the page appears. OnAppearing
 * then runs Portal.Get, whose callback copies the fields of the answer's "doctor" object into the
 * labels; Portal.Get then hides the dialog, or on failure hides it and alerts. The remaining
 * handlers sign out or push the password, notification and message pages.
 */
using Acr.UserDialogs;
using App2.Models;
using App2.Restapi;
using Garvotor;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorDetails : ContentPage
    {
        private const string LoginWebServiceUrldoctor = "https://clinic-portal.example//api/index/doctor";
        private readonly string _DID;

        public DoctorDetails(string did)
        {
            _DID = did;
            InitializeComponent();
            UserDialogs.Instance.ShowLoading("Loading...");
        }

        protected override async void OnAppearing()
        {
            // With _DID "7" the request ends in "?doctor_id=7"; the id is appended as given,
            // unescaped.
            await Portal.Get(this, LoginWebServiceUrldoctor + "?doctor_id=" + _DID, token =>
            {
                // A missing "doctor" key yields null here and the call throws, which Portal.Get
                // catches and reports as "Something Went Wrong..".
                var item = token["doctor"].ToObject<doctor>();
                Name.Text = item.name;
                Unique_id.Text = item.unique_id;
                Email.Text = item.email;
                Phone.Text = item.phone;
                Qualification.Text = item.qualification;
                Specialisation.Text = item.specialisation;
                Department.Text = item.department_name;
                Hospital.Text = item.hospital_name;
                Branch.Text = item.branch_name;
                Availability.Text = item.availability;
                Status.Text = item.status;
            });
        }

        async void Signout_Clicked(object sender, EventArgs e)
        {
            Temp.loggedin = false;
            userDetails.Id = "";
            if (Application.Current.Properties.ContainsKey("ID"))
            {
                Application.Current.Properties.Remove("ID");
                Application.Current.Properties.Remove("Name");
            }
            Application.Current.MainPage = new MainPage();
        }

        async void Changepasss_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangePassword());
        }

        async void Notify_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Notification());
        }

        async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MessagesPage());
        }
    }
}
