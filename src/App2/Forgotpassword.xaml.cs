using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Acr.UserDialogs;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Forgotpassword : ContentPage
    {
        const string ForgotWebServiceUrl = "https://clinic-portal.example/api/index/forgotPassword";

        public Forgotpassword()
        {
            InitializeComponent();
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
                { "emailormobile", Email.Text },
            });
            try
            {
                var response = await client.PostAsync(ForgotWebServiceUrl, content);
                UserDialogs.Instance.HideLoading();
                if (response.IsSuccessStatusCode)
                {
                    var message = JObject.Parse(await response.Content.ReadAsStringAsync())["message"];
                    await DisplayAlert("Success", message.ToString(), "Got it!");
                    await Navigation.PopModalAsync();
                }
                else
                {
                    await DisplayAlert("Alert", "No User Found With That Email Or Mobile", "Got it!");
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
