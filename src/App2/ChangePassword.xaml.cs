/*
 * Lets a signed-in user change their password. It checks that the new and confirm fields match,
 * then posts the user id, current password and new password as a form to a remote endpoint with
 * Basic and API-key headers. On success it shows the server's message, clears the session held in
 * Restapi and in the application properties, and replaces the main page. A tap counter reset on
 * each appearance makes the Back button navigate once per visit.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Acr.UserDialogs;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : ContentPage
    {
        /// <summary>
        /// Endpoint that Button_Clicked posts the form to.
        /// </summary>
        const string LoginWebchangePassword = "https://service.example//api/index/changePassword";
        /// <summary>
        /// Back taps since the page last appeared; Back_Clicked reads it and OnAppearing resets it.
        /// </summary>
        public int count;
        public ChangePassword()
        {
            
            // Closes any loading dialog still open from the page that navigated here.
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // Clears the shared IsCloseApp flag each time this page is shown.
            Restapi.Temp.IsCloseApp = 0;
            // Resetting the counter and re-enabling Back lets the first tap of the next visit
            // navigate again.
            count = 0;
            Back.IsEnabled = true;
        }


        async void Button_Clicked(object sender, EventArgs e)
        {
            {
                // Plain string equality, so two empty or two null fields count as matching.
                if (newPassword.Text == Confirm.Text)
                {

                    try
                    {

                        HttpClient client = new HttpClient(new HttpClientHandler());
                        string webAccountEmail = "API_USER:API_PASSWORD";
                        // Base64-encodes the user:password pair in the platform default encoding,
                        // as the Basic scheme expects.
                        webAccountEmail = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(webAccountEmail));
                        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", webAccountEmail);
                        client.DefaultRequestHeaders.Add("X-API-KEY".ToString(), "API_KEY_PLACEHOLDER".ToString());

                        // The user id comes from the shared session, and the current password
                        // comes from the Password field.
                        var login = new Dictionary<string, string>()
                        {
                            { "user_id",Restapi.userDetails.Id.ToString() },
                            {"password",Password.Text},
                            { "new_password",newPassword.Text}
                        };
                        var data = new FormUrlEncodedContent(login);
                        try
                        {
                            // A non-success status takes the else branch, and a thrown request
                            // error goes to the inner catch.
                            var responses = await client.PostAsync(LoginWebchangePassword, data);
                            if (responses.IsSuccessStatusCode == true)
                            {
                                var Messageresults = await responses.Content.ReadAsStringAsync();

                                // Reads the "message" property of the JSON body, so a body that
                                // isn't valid JSON throws into the inner catch.
                                var MessageResult = JObject.Parse(Messageresults.ToString())["message"];
                                await DisplayAlert("Success", MessageResult.ToString(), "Got it!");

                                // After a successful change, the in-memory session ids and
                                // logged-in flag are cleared.
                                Restapi.userDetails.Id = "";
                                Restapi.userDetails.UId = "";
                                Restapi.Temp.loggedin = false;
                                Restapi.Temp.loggedin = false;
                                Restapi.userDetails.Id = "";
                                // Removes the persisted ID and Name only when an ID was stored.
                                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("ID"))
                                {
                                    Xamarin.Forms.Application.Current.Properties.Remove("ID");
                                    Xamarin.Forms.Application.Current.Properties.Remove("Name");
                                }
                                // The start page replaces the whole navigation stack.
                                Xamarin.Forms.Application.Current.MainPage = new MainPage();
                                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                            }
                            else
                            {
                                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                                await DisplayAlert("Error", "Password Update Failed", "Ok");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Covers request failures and response-parsing errors with one generic
                            // alert.
                            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                            await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
                        }
                    }
                    catch (Exception eee)
                    {

                        // The outer catch only hides the loading dialog and shows no message.
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    }
                }
                else
                {

                    // No request is sent when the fields differ.
                    DisplayAlert("Validation", "Please Make Sure New Password and Confirm Password is same", "Ok");
                }
            }

        }

        async void Back_Clicked(object sender, EventArgs e)
        {
          
            // Only the first tap after the page appears navigates; later taps disable the button
            // instead.
            count = count + 1;
            if (count == 1)
            {
                // Pushes onto the current navigation stack instead of replacing the main page.
                await Navigation.PushAsync(new MasterDetailPage1());
            }
            else
            {
                Back.IsEnabled = false;
            }
        }

    }
}
