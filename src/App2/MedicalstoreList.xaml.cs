/*
 * Fetches the medical stores for the current user over HTTP and shows them in a list. LoadStores
 * runs each time the page appears and on pull-to-refresh. It sends a GET with Basic authentication
 * and an API key header, then binds the "stores" array of the JSON reply to MyListView as Store
 * objects. Tapping a row only shows a notice.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2.Models;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace App2
{



	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MedicalstoreList : ContentPage
	{
        const string LoginWebServiceUrl = "https://medstores.example/api/index/medicalstores";
        List<Store> hospitalsl = new List<Store>();
		public MedicalstoreList ()
		{
			InitializeComponent ();

            NavigationPage.SetHasBackButton(this, true);
            // Sets the shared Restapi.Temp.IsCloseApp flag to 0 each time this page is built.
            Restapi.Temp.IsCloseApp = 0;
            Items = new ObservableCollection<string>
            {
                "Item 1",
                "Item 2",
                "Item 3",
                "Item 4",
                "Item 5"
            };

        }

        protected async override void OnAppearing()
        {
            await LoadStores();
        }

        async Task LoadStores()
        {
            // The user id comes from the shared Restapi.userDetails, so it must be filled before
            // this page appears.
            string s_Id = Restapi.userDetails.Id.ToString();
            var client = new HttpClient(new HttpClientHandler());
            var authValue = "<api-user>:<api-password>";
            // Basic authentication expects the base64 of "name:password", which is sent in the
            // Authorization header.
            authValue = Convert.ToBase64String(Encoding.Default.GetBytes(authValue));
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", authValue);

            client.DefaultRequestHeaders.Add("X-API-KEY", "<api-key>");
            var UId = Restapi.userDetails.UId.ToString();

            var postParam = new FormUrlEncodedContent(new Dictionary<string, string>

              {
                  {"user_id",s_Id },

              }
         );

            try
            {


            var response = await client.GetAsync(LoginWebServiceUrl + "?user_id=" + s_Id);
            if (response.IsSuccessStatusCode)
            {
              

                // Only the top-level "stores" property is read, and each of its elements becomes
                // one Store.
                JToken contacts = JObject.Parse(await response.Content.ReadAsStringAsync())["stores"];
                hospitalsl = contacts.ToObject<List<Store>>();
                // Assigning a new list replaces what was shown, so each reload shows only the
                // latest reply.
                MyListView.ItemsSource = hospitalsl;

                UserDialogs.Instance.HideLoading();

            }
            else
            {
                UserDialogs.Instance.HideLoading();

                // A non-success status is reported as missing data rather than as an error.
                await DisplayAlert("Info", "No Data Found.", "Got it!");
            }
            }catch(Exception ex)
            {
                await DisplayAlert("Error", "Something Went Wrong..", "Got it!");

            }

            // This runs after the try block as well, so the loading dialog is also dismissed after
            // an exception.
            UserDialogs.Instance.HideLoading();
        }
        public ObservableCollection<string> Items { get; set; }
        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps that carry no item are ignored.
            if (e.Item == null)
                return;

            await DisplayAlert("Coming Soon", "Will get back to you in next version.", "OK");

            //Deselect Item
            ((ListView)sender).SelectedItem = null;
        }

        async void MyListView_Refreshing(object sender, System.EventArgs e)
        {
            await LoadStores();
            // Stops the pull-to-refresh spinner only after the reload has finished.
            MyListView.EndRefresh();
        }
    }
}
