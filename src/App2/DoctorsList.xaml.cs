/*
 * Shows the doctors linked to the signed-in user and routes the user onward from that list. The
 * constructor raises a loading dialog, and OnAppearing fetches the list, binds it to MyListView
 * and hides the dialog on every path. Selecting an active doctor opens DoctorDetails, while the
 * other toolbar handlers push further pages or sign out. The user's identity and session flags are
 * read from and written to the shared Restapi state.
 */
using Acr.UserDialogs;
using App2.Models;
using Garvotor;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    #region doctorslist
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorsList : ContentPage
    {


        private const string LoginWebServiceUrl = "https://clinic-portal.example//api/index/doctors";
        private List<Doctors> hospitalsl = new List<Doctors>();
        private List<doctor> doctor = new List<doctor>();
        private const string LoginWebServiceUrldoctor = "https://clinic-portal.example//api/index/doctor";
        public ObservableCollection<string> Items { get; set; }
        
        #region doctorsdetails

        /// <summary>
        /// This runs each time the page appears, so the list is fetched again on every return to
        /// this page.
        /// </summary>
        protected override async void OnAppearing()
        {

            string Id = Restapi.userDetails.Id.ToString();
            var client = new HttpClient(new HttpClientHandler());
            var ss = "API_USER:API_PASSWORD";
            // The credential pair is encoded to Base64 with the platform default encoding to build
            // the Basic authorization value.
            ss = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(ss));
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", ss);

            client.DefaultRequestHeaders.Add("X-API-KEY".ToString(), "API_KEY_PLACEHOLDER".ToString());
            var uid = Restapi.userDetails.UId.ToString();

            var data1 = new FormUrlEncodedContent(new Dictionary<string, string>
            {

                {"user_id", Id},
            });


            try
            {


                // The user id travels in the query string of the GET request.
                string res = "https://clinic-portal.example//api/index/doctors?user_id=" + Id + "";
                res = res ?? "";
                HttpResponseMessage response = await client.GetAsync(res);
                if (response.IsSuccessStatusCode)
                {
                    String strContent1 = await response.Content.ReadAsStringAsync();



                    // The response must be a JSON object with a "doctors" array. If that key is
                    // missing, jk1 is null, ToObject throws, and the catch below shows the generic
                    // alert.
                    JToken token = JObject.Parse(strContent1.ToString());
                    JToken jk1 = token["doctors"];

                    hospitalsl = jk1.ToObject<List<Doctors>>();
                    MyListView.ItemsSource = hospitalsl;
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();

                    await DisplayAlert("Info", "No Data Found", "Ok");
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                UserDialogs.Instance.HideLoading();

                await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
            }
        }

        #endregion
        #region doctorblock

        public DoctorsList()
        {

            NavigationPage.SetHasBackButton(this, true);

            InitializeComponent();


            // This resets the shared close-app flag whenever this page is constructed.
            Restapi.Temp.IsCloseApp = 0;
            try
            {
                // The dialog stays visible until OnAppearing hides it, whether the fetch succeeds
                // or fails.
                UserDialogs.Instance.ShowLoading("Loading...");
                Items = new ObservableCollection<string>{
          "Item 1",
          "Item 2",
          "Item 3",
          "Item 4",
          "Item 5",
          };

            }
            catch (Exception)
            {
            }


        }

        #endregion

        #region listview
        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;


            //Deselect Item
            ((ListView)sender).SelectedItem = null;
        }


        private async void MyListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {

                // When the selection is cleared, for example by Handle_ItemTapped, SelectedItem is
                // null. Reading doctor_id then throws, and the empty catch ignores it.
                var item = e.SelectedItem as Doctors;

                var did = item.doctor_id;
                // The comparison is exact and case-sensitive. A status of "Inactive" shows "Doctor
                // Is   Inactive" instead of opening the details page.
                if (item.status == "Active")
                {
                    await Navigation.PushAsync(new DoctorDetails(did));
                }
                else
                {
                    await DisplayAlert("Info", "Doctor Is   " + item.status, "Got it!");
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Pull-to-refresh pushes a new modal copy of this page instead of reloading in place. The
        /// new page's constructor and OnAppearing repeat the load.
        /// </summary>
        private async void MyListView_Refreshing(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new NavigationPage(new DoctorsList()));
        }
        /// <summary>
        /// This clears the login flag and the user id. The stored ID and Name are removed only when
        /// ID exists, and replacing MainPage discards the whole navigation stack.
        /// </summary>
        async void Signout_Clicked(object sender, EventArgs e)
        {
            Restapi.Temp.loggedin = false;
            Restapi.userDetails.Id = "";
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("ID"))
            {
                Xamarin.Forms.Application.Current.Properties.Remove("ID");
                Xamarin.Forms.Application.Current.Properties.Remove("Name");
            }
            Xamarin.Forms.Application.Current.MainPage = new MainPage();
        }

        async void Changepasss_Clicked(object sender, EventArgs e)
        {

            await Navigation.PushAsync(new ChangePassword());
        }

        async void Notify_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Notification());
        }

        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MessagesPage()); ;
        }
        #endregion
    }

    #endregion
}
