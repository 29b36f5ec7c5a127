/*
 * Runs the login screen: when the page appears it checks the app's saved properties for an "ID"
 * and, if one is found, loads the saved user into the shared `userDetails` and `Session` holders
 * and swaps the main page for `MasterDetailPage1`. The login button posts the entered email or
 * mobile and password as form data, reads `name`, `unique_id` and `user_id` from the reply's
 * `data` object, stores them in the same holders and saved properties, then swaps the main page
 * the same way. Other handlers open the sign-up and forgot-password pages modally.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using App2.Restapi;
using App2.Sessions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http.Headers;
using System.Text;
using Acr.UserDialogs;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage 
    {
        const string LoginWebServiceUrl = "https://healthportal.example/api/index/login";

        public MainPage()
        {
            // The loading indicator shown here stays up until `OnAppearing` hides it.
            UserDialogs.Instance.ShowLoading();
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            Temp.IsCloseApp = 1;
            UserDialogs.Instance.HideLoading();
            // With no saved "ID", the in-memory `userDetails.Id` decides the route: any value
            // other than the empty string, null included, pushes `MasterDetailPage1` modally.
            if (Application.Current.Properties.ContainsKey("ID") == false)
            {
                UserDialogs.Instance.HideLoading();
                if (userDetails.Id != "")
                {
                   
                    await Navigation.PushModalAsync(new MasterDetailPage1());
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                   
                    UserDialogs.Instance.HideLoading();
                }
            }
            else
            {
                // Indexing "Name" here relies on it having been saved along with "ID", as
                // `Button_Clicked` does. Setting `MainPage` replaces this login page instead of
                // stacking on top of it.
                Temp.loggedin = true;
                UserDialogs.Instance.HideLoading();
                userDetails.Id = Application.Current.Properties["ID"].ToString();
                Session.LoginName = Application.Current.Properties["Name"].ToString();
                UserDialogs.Instance.HideLoading();
                Application.Current.MainPage = new NavigationPage(new MasterDetailPage1());
            }

        }


        private async void Button_Clicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Loading...");
            string emailormobile = Email.Text;
            string password = Password.Text;
            // A new client is built on every click and sends Basic authorization, which is the
            // base64 of the user:password string, plus an API key header.
            var client = new HttpClient(new HttpClientHandler());
            string authInfo = "API_USER:API_PASSWORD";
            authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authInfo);
            client.DefaultRequestHeaders.Add("X-API-KEY".ToString(), "YOUR_API_KEY".ToString());
            var content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "emailormobile",emailormobile},
                {"password",password},
            });
            try
            {
                var response = await client.PostAsync(LoginWebServiceUrl, content);
                // Every non-success status is reported as wrong credentials, whatever the real
                // cause.
                if (response.IsSuccessStatusCode)
                {
                    string json = await response.Content.ReadAsStringAsync();
                    // The reply is expected to look like
                    // {"data":{"name":..,"unique_id":..,"user_id":..}}. If `data` is missing, the
                    // indexing throws and the catch below handles it.
                    JObject _json = JObject.Parse(json.ToString());
                    JToken data = _json["data"];
                    JToken Name = data["name"];
                    Session.LoginName = Name.ToString();
                    JToken UiD = data["unique_id"];
                    JToken UID = data["user_id"];
                    userDetails.UId = UiD.ToString();
                    userDetails.Id = UID.ToString();
                    // The `OnAppearing` restore branch reads these saved properties.
                    Application.Current.Properties["ID"] = UID.ToString();
                    Application.Current.Properties["Name"] = Name.ToString();
                    Temp.loggedin = true;
                    UserDialogs.Instance.HideLoading();
                   

                    Application.Current.MainPage = new NavigationPage(new MasterDetailPage1());

                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Alert", "Incorrect Username Or Password ", "Got it!");
                }

            }
            catch(Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
            }
        }
        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            // `Temp.signupcout` is a shared counter, so only the first click opens `Signup`. Any
            // later click disables the button instead.
            Temp.signupcout++;
            if(Temp.signupcout==1)
            await Navigation.PushModalAsync(new Signup());
            else
                Signupbutton.IsEnabled = false;
        }
        private async void Button_Clicked_2(object sender, EventArgs e)
        {
           
            await Navigation.PushModalAsync(new Forgotpassword());

        }

        /// <summary>
        /// Tapping the forgot-password link does the same as `Button_Clicked_2`.
        /// </summary>
        private async void Forgot_Tapped(object sender, EventArgs e)
        {

            await Navigation.PushModalAsync(new Forgotpassword());
        }
    }
}
