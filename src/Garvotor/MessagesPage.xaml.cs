using Acr.UserDialogs;
using App2;
using Garvotor.Models;
using App2.Restapi;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Garvotor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesPage : ContentPage
    {
        private const string LoginWebServiceUrl = "https://clinic-portal.example/api/index/messages";
        private List<Messagesmodel> hospitalsl = new List<Messagesmodel>();

        public MessagesPage()
        {
            NavigationPage.SetHasBackButton(this, true);
            InitializeComponent();
            Temp.IsCloseApp = 0;
            UserDialogs.Instance.ShowLoading("Loading...");
        }

        protected override async void OnAppearing()
        {
            string Id = userDetails.Id.ToString();
            var client = new HttpClient(new HttpClientHandler());
            var ss = "API_USER:API_PASSWORD";
            ss = Convert.ToBase64String(Encoding.Default.GetBytes(ss));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", ss);
            client.DefaultRequestHeaders.Add("X-API-KEY", "API_KEY_PLACEHOLDER");
            try
            {
                HttpResponseMessage response = await client.GetAsync(LoginWebServiceUrl + "?user_id=" + Id);
                if (response.IsSuccessStatusCode)
                {
                    JToken token = JObject.Parse(await response.Content.ReadAsStringAsync());
                    hospitalsl = token["messages"].ToObject<List<Messagesmodel>>();
                    MyListView.ItemsSource = hospitalsl;
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Info", "No Data Found", "Ok");
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
            }
        }

        private async void MyListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises this again with no item, which is ignored.
            var item = e.SelectedItem as Messagesmodel;
            if (item == null)
                return;
            MyListView.SelectedItem = null;
            await Navigation.PushAsync(new MessageSinglePage(item));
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
            await Navigation.PushModalAsync(new MainPage());
        }

        async void Changepasss_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangePassword());
        }

        async void Notify_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new App2.Notification());
        }

        async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MessagesPage());
        }
    }
}
