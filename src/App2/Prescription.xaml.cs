using Acr.UserDialogs;
using App2.Models;
using App2.Restapi;
using Garvotor;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    /// <summary>
    /// One prescription and the medicines it holds.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Prescription : ContentPage
    {
        private const string LoginWebServiceUrl = "https://clinic-portal.example/api/index/prescription";
        private readonly string _PRID;

        public Prescription(string prid)
        {
            _PRID = prid;
            InitializeComponent();
            UserDialogs.Instance.ShowLoading("Loading...");
        }

        protected override async void OnAppearing()
        {
            var token = await LoadPrescription(this, _PRID);
            if (token == null)
                return;
            Titlelabel.Text = token["prescription_title"].ToString();
            Doctorlabel.Text = token["doctor_name"].ToString();
            Datelabel.Text = token["created_at"].ToString();
            MyListView.ItemsSource = token["medicines"].ToObject<List<Medicinedata>>();
        }

        /// <summary>
        /// Fetches one prescription for this page and Medicaltest; on failure it alerts on the
        /// page and gives back null.
        /// </summary>
        internal static async Task<JToken> LoadPrescription(Page page, string prid)
        {
            var client = new HttpClient(new HttpClientHandler());
            var ss = "API_USER:API_PASSWORD";
            ss = Convert.ToBase64String(Encoding.Default.GetBytes(ss));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", ss);
            client.DefaultRequestHeaders.Add("X-API-KEY", "API_KEY_PLACEHOLDER");
            try
            {
                HttpResponseMessage response = await client.GetAsync(LoginWebServiceUrl + "?prescription_id=" + prid);
                UserDialogs.Instance.HideLoading();
                if (response.IsSuccessStatusCode)
                    return JObject.Parse(await response.Content.ReadAsStringAsync())["prescription"];
                await page.DisplayAlert("Info", "No Data Found", "Ok");
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                await page.DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
            }
            return null;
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
            await Navigation.PushAsync(new Notification());
        }

        async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MessagesPage());
        }
    }
}
