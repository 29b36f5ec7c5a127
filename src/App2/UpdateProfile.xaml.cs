/*
 * Loads the signed-in user's profile from a web service each time the page appears, copies each
 * field into the page's controls, and posts the edited values back when the save button is
 * clicked. Both calls send Restapi.userDetails.Id as user_id with the same Basic and API-key
 * headers. OnAppearing puts the stored gender into the picker's Title, and Button_Clicked falls
 * back to that Title when nothing is picked. Sign-out clears the in-memory session and the
 * persisted ID and Name keys, then swaps the application's main page.
 */
using Acr.UserDialogs;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateProfile : TabbedPage
    {
        /// <summary>
        /// GET endpoint that takes the user id as a query-string parameter and answers with a JSON
        /// object holding a "user" object.
        /// </summary>
        const string LoginWebServiceUrlProfile = "https://health-portal.example/api/index/userProfile";
        /// <summary>
        /// POST endpoint that takes the profile as form-encoded fields and answers with a JSON
        /// object holding "message".
        /// </summary>
        const string LoginWebServiceUrlUpdateProfile = "https://health-portal.example/api/index/updateProfile";
        public UpdateProfile()
        {

            // Creates the named controls (First, Gender, Suger and the rest) that both OnAppearing
            // and Button_Clicked read and write.
            InitializeComponent();
        }


        /// <summary>
        /// Runs every time the page becomes visible, so coming back from a pushed page reloads from
        /// the server and overwrites any unsaved edits in the controls.
        /// </summary>
        protected override async void OnAppearing()
        {
            // The outer try covers the setup before the request; a failure there, such as a null
            // Restapi.userDetails.Id, only hides the loading indicator and shows no alert.
            try
            {


                // The same id is posted as user_id by Button_Clicked, so both calls address one
                // record.
                string UId = Restapi.userDetails.Id.ToString();
                var client = new HttpClient(new HttpClientHandler());
                string authHeader = "API_USER_PLACEHOLDER:API_PASSWORD_PLACEHOLDER";
                // Basic authentication encodes "user:password" in Base64 before it goes into the
                // Authorization header.
                authHeader = System.Convert.ToBase64String(Encoding.Default.GetBytes(authHeader));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authHeader);
                client.DefaultRequestHeaders.Add("X-API-KEY".ToString(), "API_KEY_PLACEHOLDER".ToString());
                App2.Restapi.userDetails.UId.ToString();


                try
                {
                    // For an id of 42 the request carries the query ?user_id=42.
                    HttpResponseMessage response = await client.GetAsync(LoginWebServiceUrlProfile + "?user_id=" + UId ?? "");
                    // Only a success status parses the body; any other status falls through to the
                    // "No Data Found" alert below.
                    if (response.IsSuccessStatusCode)
                    {
                        var result = (await response.Content.ReadAsStringAsync()).ToString();
                        // A missing "user" object or field makes the indexer yield null, and the
                        // following ToString throws; the inner catch then shows the generic alert.
                        // A JSON null value becomes an empty string instead.
                        var jsonArray = JObject.Parse(result);
                        var id = (jsonArray["user"]["user_id"]).ToString();
                        var unique_id = (jsonArray["user"]["unique_id"]).ToString();
                        var name = (jsonArray["user"]["name"]).ToString();
                        var mname = (jsonArray["user"]["mname"]).ToString();
                        var lname = (jsonArray["user"]["lname"]).ToString();
                        var description = (jsonArray["user"]["description"]).ToString();
                        var email = (jsonArray["user"]["email"]).ToString();
                        var phone = (jsonArray["user"]["phone"]).ToString();
                        var gender = (jsonArray["user"]["gender"]).ToString();
                        var dob = (jsonArray["user"]["dob"]).ToString();
                        var address = (jsonArray["user"]["address"]).ToString();
                        var country_id = (jsonArray["user"]["country_id"]).ToString();
                        var state_id = (jsonArray["user"]["state_id"]).ToString();
                        var district_id = (jsonArray["user"]["district_id"]).ToString();
                        var city_id = (jsonArray["user"]["city_id"]).ToString();
                        var blood_group = (jsonArray["user"]["blood_group"]).ToString();
                        var age = (jsonArray["user"]["age"]).ToString();
                        var height = (jsonArray["user"]["height"]).ToString();
                        var weight = (jsonArray["user"]["weight"]).ToString();
                        var blood_pressure = (jsonArray["user"]["blood_pressure"]).ToString();
                        var sugar_level = (jsonArray["user"]["sugar_level"]).ToString();
                        var health_insurance_provider = (jsonArray["user"]["health_insurance_provider"]).ToString();
                        var health_insurance_id = (jsonArray["user"]["health_insurance_id"]).ToString();
                        var family_history = (jsonArray["user"]["family_history"]).ToString();
                        var country_name = (jsonArray["user"]["country_name"]).ToString();
                        var past_medical_history = (jsonArray["user"]["past_medical_history"]).ToString();
                        var state_name = (jsonArray["user"]["state_name"]).ToString();
                        var district_name = (jsonArray["user"]["district_name"]).ToString();
                        var city_name = (jsonArray["user"]["city_name"]).ToString();

                      



                        // Each value goes into its matching control across the tabs; the ids read
                        // above are not shown.
                        First.Text = name;
                        Middle.Text = mname;
                        Last.Text = lname;
                        Description.Text = description;
                        Email.Text = email;
                        mobile.Text = phone;
                        
                        // The stored gender becomes the picker's Title, not its SelectedItem, so
                        // the picker shows it without any item being selected.
                        Gender.Title = gender;
                        DOB.Text = dob;
                        Address.Text = address;
                        // Location controls hold the names, not the ids, and Button_Clicked posts
                        // them back under the *_name keys.
                        Country.Text = country_name;
                        State.Text = state_name;
                        District.Text = district_name;
                        City.Text = city_name;
                        
                        
                        BloodGroup.Text = blood_group;
                        Age.Text = age;
                        Height.Text = height;
                        Weight.Text = weight;
                        Bp.Text = blood_pressure;
                        HIP.Text = health_insurance_provider;
                        HII.Text = health_insurance_id;
                        History.Text = family_history;
                        Suger.Text = sugar_level;
                        Past_medical_History.Text = past_medical_history;
                       






                        // The success path returns here so that the no-data alert below is
                        // skipped.
                        UserDialogs.Instance.HideLoading();
                        return;


                    }
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Info", "No Data Found", "Ok");
                }

                catch (Exception p)
                {
                    string val = p.ToString();

                    // The loading indicator is hidden on every exit before an alert is shown.
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
                }



            }

            catch (Exception er)
            {
                UserDialogs.Instance.HideLoading();
            }

        }

        /// <summary>
        /// Pushed onto the navigation stack, so going back returns here and triggers a fresh load
        /// in OnAppearing.
        /// </summary>
        private async void Changepasss1_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangePassword());
        }

        /// <summary>
        /// Reuses Signout_Clicked so both sign-out controls share the same logout steps.
        /// </summary>
        private void Signout1_Clicked(object sender, EventArgs e)
        {
            Signout_Clicked(sender, e);
        }

        private async void Notify1_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Notification());
        }

        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Garvotor.MessagesPage());
        }

        private async void Signout_Clicked(object sender, EventArgs e)
        {
            // Clears the in-memory session first, so the logged-in flag and id no longer match a
            // user even before the persisted keys go.
            App2.Restapi.Temp.loggedin = false;
            Restapi.userDetails.Id = "";

            // Name is removed only when ID is present.
            if (Application.Current.Properties.ContainsKey("ID"))
            {

                Application.Current.Properties.Remove("ID");
                Application.Current.Properties.Remove("Name");

            }
            // MainPage replaces this page and the stack below it.
            Application.Current.MainPage = new MainPage();
        }

        private async void Changepasss_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangePassword());
        }

        /// <summary>
        /// Sends what the three tabs show; the gender is the picked item, or the stored value that
        /// OnAppearing put in the picker's Title when nothing is picked.
        /// </summary>
        async void Button_Clicked(object sender, EventArgs e)
        {
            // Shown before the request; it is hidden after PostAsync returns or in the catch.
            UserDialogs.Instance.ShowLoading("Loading...");
            var client = new HttpClient(new HttpClientHandler());
            string authHeader = "API_USER_PLACEHOLDER:API_PASSWORD_PLACEHOLDER";
            authHeader = System.Convert.ToBase64String(Encoding.Default.GetBytes(authHeader));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authHeader);
            client.DefaultRequestHeaders.Add("X-API-KEY".ToString(), "API_KEY_PLACEHOLDER".ToString());
            // Built before the try. When nothing is picked and the Title holds "Male", gender is
            // posted as "Male"; the null-conditional ToString yields null only when both are null.
            var content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "user_id", Restapi.userDetails.Id.ToString() },
                { "name", First.Text }, { "mname", Middle.Text }, { "lname", Last.Text }, { "description", Description.Text },
                { "gender", (Gender.SelectedItem ?? Gender.Title)?.ToString() }, { "dob", DOB.Text }, { "address", Address.Text },
                { "country_name", Country.Text }, { "state_name", State.Text }, { "district_name", District.Text }, { "city_name", City.Text },
                { "blood_group", BloodGroup.Text }, { "age", Age.Text }, { "height", Height.Text }, { "weight", Weight.Text },
                { "blood_pressure", Bp.Text }, { "sugar_level", Suger.Text }, { "health_insurance_provider", HIP.Text },
                { "health_insurance_id", HII.Text }, { "family_history", History.Text }, { "past_medical_history", Past_medical_History.Text },
            });
            try
            {
                // Network failures and exceptions thrown by the request land in the catch below.
                HttpResponseMessage response = await client.PostAsync(LoginWebServiceUrlUpdateProfile, content);
                UserDialogs.Instance.HideLoading();
                if (response.IsSuccessStatusCode)
                {
                    // A body without "message" leaves it null, and the ToString below throws into
                    // the catch, which shows the generic alert.
                    var message = JObject.Parse(await response.Content.ReadAsStringAsync())["message"];
                    await DisplayAlert("Info", message.ToString(), "Ok");
                }
                else
                {
                    // Any non-success status reports "No Data Found" even though this call is a
                    // save.
                    await DisplayAlert("Info", "No Data Found", "Ok");
                }
            }
            catch (Exception)
            {
                // Hiding again here covers exceptions thrown before the HideLoading that follows
                // PostAsync.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
            }
        }
    }
}
