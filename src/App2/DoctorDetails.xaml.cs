using Acr.UserDialogs;
using App2.Models;
using App2.Restapi;
using Garvotor;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorDetails : ContentPage
    {
        private const string LoginWebServiceUrldoctor = "https://clinic-portal.example//api/index/doctor";
        private readonly string _DID;

        public DoctorDetails(string did)
        {
            _DID = did;
            InitializeComponent();
            UserDialogs.Instance.ShowLoading("Loading...");
        }

        protected override async void OnAppearing()
        {
            var client = new HttpClient(new HttpClientHandler());
            var ss = "API_USER:API_PASSWORD";
            ss = Convert.ToBase64String(Encoding.Default.GetBytes(ss));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", ss);
            client.DefaultRequestHeaders.Add("X-API-KEY", "API_KEY_PLACEHOLDER");
            try
            {
                HttpResponseMessage response = await client.GetAsync(LoginWebServiceUrldoctor + "?doctor_id=" + _DID);
                if (response.IsSuccessStatusCode)
                {
                    JToken token = JObject.Parse(await response.Content.ReadAsStringAsync());
                    var item = token["doctor"].ToObject<doctor>();
                    Name.Text = item.name;
                    Unique_id.Text = item.unique_id;
                    Email.Text = item.email;
                    Phone.Text = item.phone;
                    Qualification.Text = item.qualification;
                    Specialisation.Text = item.specialisation;
                    Department.Text = item.department_name;
                    Hospital.Text = item.hospital_name;
                    Branch.Text = item.branch_name;
                    Availability.Text = item.availability;
                    Status.Text = item.status;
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
