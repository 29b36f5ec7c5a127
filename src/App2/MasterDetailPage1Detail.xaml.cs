/*
 * Dashboard page that, each time it appears, checks the shared login flag in Restapi.Temp and
 * either loads summary counts for the current user from a web service or opens MainPage modally.
 * The counts come from a Basic-authenticated GET keyed by Restapi.userDetails.Id and are written
 * into four labels. The remaining handlers push other pages onto the navigation stack, except
 * sign-out, which clears the shared login state and replaces the application's root page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using Garvotor;
using Acr.UserDialogs;
namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailPage1Detail : ContentPage
    {
        const string LoginWebServiceUrl = "https://clinic-portal.example//api/index/dashboard";

        public MasterDetailPage1Detail()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs on every appearance, so the request repeats whenever the user returns to this page.
        /// </summary>
        protected override async void OnAppearing()
        {
            if (Restapi.Temp.loggedin)
            {


                var httpClient = new HttpClient(new HttpClientHandler());
                var authData = string.Format("{0}:{1}", "YOUR_API_USER", "YOUR_API_PASSWORD");
                // The "user:password" pair is encoded with the platform default encoding, then
                // Base64, as the Basic scheme expects.
                var authHeaderValue = Convert.ToBase64String(Encoding.Default.GetBytes(authData));
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authHeaderValue);
                httpClient.DefaultRequestHeaders.Add(("X-API-KEY").ToString(), ("YOUR_API_KEY").ToString());
                var user_id = Restapi.userDetails.Id.ToString();
                var postData = new FormUrlEncodedContent(new Dictionary<string, string> { { "user_id", user_id } });
                try
                {

                    // The user id is sent as the user_id query parameter of a GET request.
                    var httpResponseMessage = await httpClient.GetAsync(LoginWebServiceUrl + "?user_id=" + user_id + "");
                    if (httpResponseMessage.IsSuccessStatusCode)
                    {
                        var json = await httpResponseMessage.Content.ReadAsStringAsync();
                        var jsonData = JObject.Parse(json.ToString());


                        // The indexer yields null for a missing key, so an absent count makes the
                        // ToString calls below throw and fall into the catch block's generic
                        // alert.
                        var a = jsonData["hospitals_count"];
                        var b = jsonData["doctors_count"];
                        var c = jsonData["medicalstores_count"];
                        var d = jsonData["medicallabs_count"];
                        var e = jsonData["appointments_count"];

                        Hos.Text = a.ToString();
                        Doct.Text = b.ToString();
                        store.Text = c.ToString();
                        labs.Text = d.ToString();

                    }
                    else
                    {
                        // Any non-success status code, not only 400, produces this same alert.
                        await DisplayAlert("Alert", "Bad Request ", "Got it!");
                    }
                }
                catch (Exception e)
                {
                    // Network failures, malformed JSON and missing count fields all end up here.
                    await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");

                }


            }
            else
            {
                // Without a login, MainPage is shown modally on top of this page rather than
                // replacing it.
                await Navigation.PushModalAsync(new MainPage());
            }


        }
        async void Signout_Clicked(object sender, EventArgs e)
        {
            // Resetting the flag and id makes the next OnAppearing take the not-logged-in branch.
            Restapi.Temp.loggedin = false;
            Restapi.userDetails.Id ="";

            // Name is removed only when ID is present, so a stored Name without an ID survives
            // sign-out.
            if(Application.Current.Properties.ContainsKey("ID"))
            {
                Application.Current.Properties.Remove("ID");
                Application.Current.Properties.Remove("Name");
            }
            // Replacing the root page discards this page's whole navigation stack.
            Application.Current.MainPage = new MainPage();
        }
        async void Notify_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Notification());
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new AppointmentsTabbedPage());
        }

        async void Appointments_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AppointmentTabbedpage());
        }

        async void Prescription_Clicked(object sender, EventArgs e)
        {
            // Wrapping in a NavigationPage gives the modal page its own navigation stack for
            // further pushes.
            await Navigation.PushModalAsync(new NavigationPage(new dummy("OutstandingMedicinesTABBEDPAGE")));

        }

        async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new HospitalList());
        }

        async void Doctor_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DoctorsList());
        }
        async void Labs_Tapped(object sender, EventArgs e)
        {
            await DisplayAlert("Info", "Workin in Progress ", "OK");
        }

        async void Store_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MedicalstoreList());
        }
        async void Changepasss_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangePassword());
        }
        async void Button_Clicked(object sender, EventArgs e)
        {
            // The loading indicator is shown before the push; nothing in this handler hides it.
            UserDialogs.Instance.ShowLoading("Loading...");
            await Navigation.PushAsync(new AddAppointmentMenuappointments());
        }

        async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MessagesPage());


        }
    }
}
