/*
 * Shows the history of one appointment fetched from a web API. The constructor stores the
 * appointment id and an upcoming_appointments object in static fields, and each time the page
 * appears it sends an authenticated GET request with that id. The "appointment_history" array in
 * the reply is bound to the list view, and the first entry's appointment number goes in the header
 * labels. Failures hide the loading dialog and show an alert. Toolbar handlers push other pages,
 * and sign-out clears the login state and replaces the app's main page.
 */
using Acr.UserDialogs;
using App2;
using App2.Models;
using App2.Restapi;
using Garvotor.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Garvotor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentHistory : ContentPage
    {
        /// <summary>
        /// Static, so every instance shares the id from the most recent constructor call, and
        /// OnAppearing reads it from here.
        /// </summary>
        public static string _AID = "";
        private const string LoginWebServiceUrl = "https://Garvotor.example/api/index/appointmentHistory";
        List<AppointmentHistorydata> hospitalsl = new List<AppointmentHistorydata>();
        List<AppointmentHistorydata> doctor = new List<AppointmentHistorydata>();
        public static upcoming_appointments _upcoming_Appointments;
        public AppointmentHistory(string AID , upcoming_appointments upcoming_Appointments)
        {
            _upcoming_Appointments = upcoming_Appointments;
            // AID must not be null, because ToString on null throws before InitializeComponent
            // runs.
            _AID = AID.ToString();
            InitializeComponent();
        }

        public ObservableCollection<string> Items { get; set; }
        /// <summary>
        /// This runs on every appearance, so coming back from a pushed page fetches the data again
        /// and rebinds the list.
        /// </summary>
        protected override async void OnAppearing()
        {
            
            string username = "API_USERNAME";
            string password = "API_PASSWORD";

            var auth = username + ":" + password;
            // The Basic header value is the base64 of "username:password" joined with a colon.
            auth = System.Convert.ToBase64String(Encoding.Default.GetBytes(auth));
            HttpClient client = new HttpClient
            {
                DefaultRequestHeaders =
            {
                Authorization = new AuthenticationHeaderValue("Basic", auth)
            }
            };
            client.DefaultRequestHeaders.Add("X-API-KEY".ToString(), "API_KEY".ToString());
            var UserId = userDetails.UId.ToString();

            var formContent = new FormUrlEncodedContent(
                new[]{
               new KeyValuePair<string,string>("appointment_id", _AID)});
            try
            {
                // The id is appended as is, so an id of 42 requests
                // ...appointmentHistory?appointment_id=42.
                var response = await client.GetAsync("https://Garvotor.example/api/index/appointmentHistory"+"?appointment_id="+_AID + "");

                // HideLoading is called on each path, so a loading dialog stays up on none of
                // them.
                if (response.IsSuccessStatusCode)
                {
                    var data = await response.Content.ReadAsStringAsync();

                    JObject jobject = JObject.Parse(data.ToString());

                    JToken hospitall = jobject["appointment_history"];
                    // If the reply lacks "appointment_history", hospitall is null and the call
                    // throws, which the catch below turns into an alert.
                    hospitalsl = hospitall.ToObject<List<Garvotor.Models.AppointmentHistorydata>>();
                    Appointmentnolabel.Text = "Appointment ID";
                    // First throws on an empty list, so an empty history ends in the catch alert
                    // and the list is never bound.
                    Appointmentno.Text = hospitalsl.First().appointment_number.ToString() ;
                    MyListView.ItemsSource = hospitalsl;   // to spawn the list of datas from the web
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Info", "No Data Found", "Ok");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
            }
        }
        private async void Changepasss_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangePassword());
        }

        private async void Notify_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new App2.Notification());
        }

        private async void Signout_Clicked(object sender, EventArgs e)
        {
            // The in-memory login flags are cleared before the persisted keys are removed.
            Temp.loggedin = false;
            userDetails.Id = "";

            // "Name" is removed only when "ID" exists, because both removals sit inside this
            // check.
            if (Application.Current.Properties.ContainsKey("ID"))
            {
                Application.Current.Properties.Remove("ID");
                Application.Current.Properties.Remove("Name");

            }
         
            // MainPage replaces the whole stack, so Back cannot return to this page after sign-out.
            Application.Current.MainPage = new MainPage();
        }

        private void MyListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
        private void MyListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        private void MyListView_Refreshing(object sender, EventArgs e)
        {
        }

        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MessagesPage());
        }
    }
}
