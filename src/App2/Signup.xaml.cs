using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Acr.UserDialogs;
using App2.Restapi;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Signup : ContentPage
    {
        const string SignupWebServiceUrl = "https://clinic-portal.example/api/index/signup";

        public Signup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// However the page closes, the login page's Sign Up button works again.
        /// </summary>
        protected override void OnDisappearing()
        {
            Temp.signupcout = 0;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Loading...");
            var client = new HttpClient(new HttpClientHandler());
            string authInfo = "API_USER:API_PASSWORD";
            authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authInfo);
            client.DefaultRequestHeaders.Add("X-API-KEY", "YOUR_API_KEY");
            var content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "name", Name.Text },
                { "email", Email.Text },
                { "mobile", Mobile.Text },
                { "password", Password.Text },
            });
            try
            {
                var response = await client.PostAsync(SignupWebServiceUrl, content);
                UserDialogs.Instance.HideLoading();
                if (response.IsSuccessStatusCode)
                {
                    var message = JObject.Parse(await response.Content.ReadAsStringAsync())["message"];
                    await DisplayAlert("Success", message.ToString(), "Got it!");
                    await Navigation.PopModalAsync();
                }
                else
                {
                    await DisplayAlert("Alert", "Email Or Mobile Already Registered", "Got it!");
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
            }
        }

        private async void Cancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
