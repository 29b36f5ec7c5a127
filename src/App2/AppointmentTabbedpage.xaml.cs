/*
 * Shows a tabbed page with two lists of appointments for the signed-in user, plus toolbar actions
 * for navigation and sign-out. Each time the page appears, OnAppearing fetches upcoming and
 * recommended appointments from two endpoints with one HttpClient and binds each result to its own
 * list view. Choosing an item opens a detail page for it, and sign-out clears the stored login
 * state before resetting the app's main page.
 */
using Acr.UserDialogs;
using App2.Models;
using App2.Restapi;
using Garvotor;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
    {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentTabbedpage : TabbedPage
        {
        /// <summary>
        /// Holds the most recently fetched list; after both requests succeed it refers to the
        /// recommended list, while MyListView still keeps the upcoming list it was given.
        /// </summary>
        List<upcoming_appointments> hospitalsl = new List<upcoming_appointments>();
        List<upcoming_appointments> doctor = new List<upcoming_appointments>();

        const string LoginWebServiceUrlupcoming = "https://clinic-portal.example//api/index/upcomingAppointments";
        const string LoginWebServiceUrlrecommendAppointments = "https://clinic-portal.example//api/index/recommendAppointments";
        public AppointmentTabbedpage()
            {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            // Resets the shared Temp.IsCloseApp flag to 0 each time this page is constructed.
            Temp.IsCloseApp = 0;
            }
        public ObservableCollection<string> Items { get; set; }
        /// <summary>
        /// Runs on every appearance, so both lists are fetched again whenever the user returns to
        /// this tab page.
        /// </summary>
        protected async override void OnAppearing()
            {
            string User_id = userDetails.Id.ToString();
            HttpClientHandler handler = new HttpClientHandler();
            var httpClient = new HttpClient(handler);
            // Basic authentication joins user and password with a colon, then Base64-encodes the
            // pair.
            string base64Login = "API_USER" + ":" + "API_PASSWORD";

            var base64EncodedAuthenticationString = Convert.ToBase64String(ASCIIEncoding.Default.GetBytes(base64Login));
            // Headers set here apply to both GET requests below, since they share this client.
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", base64EncodedAuthenticationString);
            httpClient.DefaultRequestHeaders.Add("X-API-KEY".ToString(), "API_KEY".ToString());
            var DoctorId = userDetails.UId.ToString();
            var values = new Dictionary<string, string>
                {
                   { "user_id",  User_id},
                 };

            var PostData = new FormUrlEncodedContent(values);
            try
                {
                // The user id goes in the query string of the GET request.
                var hResponse = await httpClient.GetAsync(LoginWebServiceUrlupcoming + "?user_id=" + User_id + "");

                if (hResponse.IsSuccessStatusCode)
                    {
                    var data = await hResponse.Content.ReadAsStringAsync();
                    var sMsg = data.ToString();
                    // If the response has no upcoming_appointments key, the token is null and
                    // ToObject throws, which lands in the catch below and shows the alert.
                    JObject Hospital = JObject.Parse(sMsg);
                    JToken HospitalToken = Hospital["upcoming_appointments"];
                    hospitalsl = HospitalToken.ToObject<List<upcoming_appointments>>();
                    MyListView.ItemsSource = hospitalsl;
                    // Each branch, including failure and exception, hides the loading dialog so it
                    // cannot stay open.
                    UserDialogs.Instance.HideLoading();
                    }
                else
                    {
                    UserDialogs.Instance.HideLoading();
                    }
                }
            catch (Exception ex)
                {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
                }

            // Runs whether or not the first request succeeded, so one failing list does not keep
            // the other from loading.
            try
                {
                var hResponse = await httpClient.GetAsync(LoginWebServiceUrlrecommendAppointments + "?user_id=" + User_id + "");

                if (hResponse.IsSuccessStatusCode)
                    {
                    var data = await hResponse.Content.ReadAsStringAsync();
                    var sMsg = data.ToString();
                    JObject Hospital = JObject.Parse(sMsg);
                    // Same parsing as the upcoming list, but reads the recommend_appointments key
                    // and binds to MyListView1.
                    JToken HospitalToken = Hospital["recommend_appointments"];
                    hospitalsl = HospitalToken.ToObject<List<upcoming_appointments>>();
                    MyListView1.ItemsSource = hospitalsl;
                    UserDialogs.Instance.HideLoading();
                    }
                else
                    {
                    UserDialogs.Instance.HideLoading();
                    }
                }
            catch (Exception ex)
                {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
                }
            }
        async void MyListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
            {
            try
                {
                // When the selection is not an upcoming_appointments, or is cleared to null,
                // reading doctor_id throws and the empty catch ignores it, so no page opens.
                upcoming_appointments postlistdata = e.SelectedItem as upcoming_appointments;
                //Navigate to a Detail page
                var stateid = postlistdata.doctor_id;

                await Navigation.PushAsync(new Upcomingappointmentsingle(postlistdata));
                }
            catch (Exception ex)
                {
                }
            }
        void MyListView_ItemTapped(object sender, ItemTappedEventArgs e)
            {
            }
        void MyListView_Refreshing(object sender, EventArgs e)
            {
            }
        private async void Appointments_Clicked(object sender, EventArgs e)
            {

            // Opens dummy modally inside its own NavigationPage, passing the target page's name as
            // a string.
            await Navigation.PushModalAsync(new NavigationPage(new dummy("AppointmentTabbedpage")));

            }

        private async void Prescription_Clicked(object sender, EventArgs e)
            {
            await Navigation.PushModalAsync(new NavigationPage(new dummy("OutstandingMedicinesTABBEDPAGE")));

            }
        private async void ImageButton_Clicked(object sender, EventArgs e)
            {
            // Pushed modally, so it covers this page instead of joining its navigation stack.
            await Navigation.PushModalAsync(new MasterDetailPage1());

            }

        /// <summary>
        /// Clears the in-memory login state and the stored ID and Name, then makes the login page
        /// the app's main page, so Back cannot return to this page.
        /// </summary>
        private async void Signout_Clicked(object sender, EventArgs e)
            {
            Temp.loggedin = false;
            userDetails.Id = "";

            // Name is removed only when ID is present; a stored Name without an ID is left in
            // place.
            if (Application.Current.Properties.ContainsKey("ID"))
                {
                Application.Current.Properties.Remove("ID");
                Application.Current.Properties.Remove("Name");
                }
            Application.Current.MainPage = new MainPage();
            }

        private async void Changepasss_Clicked(object sender, EventArgs e)
            {
            // Pushed onto this page's navigation stack, so Back returns here; the Notify and
            // Messages handlers below work the same way.
            await Navigation.PushAsync(new ChangePassword());
            }

        private async void Notify_Clicked(object sender, EventArgs e)
            {
            await Navigation.PushAsync(new Notification());
            }

        private async void ToolbarItem_Clicked(object sender, EventArgs e)
            {
            await Navigation.PushAsync(new Garvotor.MessagesPage());
            }
        }
    }
