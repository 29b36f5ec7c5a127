/*
 * Shows a signed-in user's outstanding medicines and outstanding tests, each on its own tab. When
 * the page appears, it sends two authenticated GET requests that carry the user id from
 * Restapi.userDetails. It parses each JSON reply and binds its "outstanding_prescriptions" array
 * to that tab's list view. Selecting an entry pushes a detail page keyed by its prescription_id.
 * Button handlers push other pages, or sign the user out by clearing Restapi state and stored
 * application properties.
 */
using App2.Models;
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
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutstandingMedicinesTABBEDPAGE : TabbedPage
    {
        /// <summary>
        /// Both endpoints take the user id as a user_id query parameter, which OnAppearing appends.
        /// </summary>
        const string LoginWebServiceUrlupcoming = "https://portal.example//api/index/OutstandingMedicines";
        const string LoginWebServiceUrlrecommendAppointments = "https://portal.example//api/index/OutstandingTests";

        /// <summary>
        /// Holds the most recently parsed list. Both requests in OnAppearing overwrite it, so after
        /// both succeed it refers to the tests list.
        /// </summary>
        List<OutstandingPrescription> hospitalsl = new List<OutstandingPrescription>();
        List<OutstandingPrescription> doctor = new List<OutstandingPrescription>();
        public OutstandingMedicinesTABBEDPAGE()
        {
            InitializeComponent();
        }
        public ObservableCollection<string> Items { get; set; }

        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the default back navigation, and the master-detail page is
            // pushed modally on top instead.
            this.Navigation.PushModalAsync(new MasterDetailPage1());
            return true;
        }

        /// <summary>
        /// Runs on every appearance, so both lists are fetched again each time the page is shown.
        /// The two requests run one after the other on the same client. A failure in the first is
        /// caught and shown to the user before the second request is attempted.
        /// </summary>
        protected async override void OnAppearing()
        {
            String User_id = Restapi.userDetails.Id.ToString();


            HttpClient client = new HttpClient(new HttpClientHandler());
            String auth = "API_USER:API_PASSWORD";
            // Basic authentication expects the name and password pair encoded as Base64, which is
            // sent alongside the API key header.
            auth = Convert.ToBase64String(Encoding.Default.GetBytes(auth));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", auth);//to provide our authentication userdetails
            client.DefaultRequestHeaders.Add("X-API-KEY", "API_KEY_PLACEHOLDER");
            var UU_Id = Restapi.userDetails.UId.ToString();
             var editjson = new FormUrlEncodedContent(new[]
            {
                 new KeyValuePair<string, string>("user_id", User_id)

            });
            try
            {
                // For a user id of 42, this yields the medicines endpoint followed by
                // "?user_id=42".
                string LoginWebServiceUrl = LoginWebServiceUrlupcoming + "?user_id=" + User_id + "" ?? "";
                HttpResponseMessage webResponse = await client.GetAsync(LoginWebServiceUrl);

               if (webResponse.IsSuccessStatusCode)
                {
                    string tt = await webResponse.Content.ReadAsStringAsync();

                    string xxx = tt.ToString();

                    dynamic data = JObject.Parse(xxx);


                    // The reply must be an object whose "outstanding_prescriptions" property is an
                    // array. If that property is missing, token is null and the ToObject call
                    // throws into the catch below.
                    JToken token = data["outstanding_prescriptions"];
                    hospitalsl = token.ToObject<List<OutstandingPrescription>>();

                    MyListView.ItemsSource = hospitalsl;
                    // HideLoading runs on the success, non-success and exception paths.
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
            }

            try
            {
                string LoginWebServiceUrl = LoginWebServiceUrlrecommendAppointments + "?user_id=" + User_id + "" ?? "";
                HttpResponseMessage webResponse = await client.GetAsync(LoginWebServiceUrl);

                if (webResponse.IsSuccessStatusCode)
                {
                    string tt = await webResponse.Content.ReadAsStringAsync();


                    string xxx = tt.ToString();

                    dynamic data = JObject.Parse(xxx);

                    // The tests reply is read under the same "outstanding_prescriptions" key and
                    // into the same model type as the medicines reply.
                    JToken token = data["outstanding_prescriptions"];
                    hospitalsl = token.ToObject<List<OutstandingPrescription>>();

                    MyListView1.ItemsSource = hospitalsl;
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();



                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
            }
        }
        async void MyListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // When the selection is cleared, SelectedItem is null, the member access throws,
                // and the empty catch swallows it, so no page is pushed.
                String prid = (e.SelectedItem as OutstandingPrescription).prescription_id;

                await Navigation.PushAsync(new Prescription(prid));
            }
            catch (Exception ex)
            { }

        }

        void MyListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {

        }
        private void MyListView_Refreshing(object sender, EventArgs e)
        {
        }
        async void MyListView1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                String prid = (e.SelectedItem as OutstandingPrescription).prescription_id;

                // Entries on the tests tab open Medicaltest, passing the same prescription_id
                // field that the medicines tab uses.
                await Navigation.PushAsync(new Medicaltest(prid));
            }
            catch (Exception ex)
            { }
        }
      
        
        async void Appointments_Clicked(object sender, EventArgs e)
        {
            // Both of these buttons wrap a dummy page, given the target page name as a string, in
            // a new NavigationPage that is shown modally.
            await Navigation.PushModalAsync(new NavigationPage(new dummy("AppointmentTabbedpage")));  
        }

        async void Prescription_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new NavigationPage(new dummy("OutstandingMedicinesTABBEDPAGE")));  
        }
        async void ImageButton_Clicked(object sender, EventArgs e)
        {
            
            await Navigation.PushModalAsync(new MasterDetailPage1());
        }

        async void Signout_Clicked(object sender, EventArgs e)
        {

            Restapi.Temp.loggedin = false;
            Restapi.userDetails.Id = "";
            // Name is removed only when ID is present, so a stored Name without an ID stays in
            // Properties.
            if (Application.Current.Properties.ContainsKey("ID"))
            {

                Application.Current.Properties.Remove("ID");
                Application.Current.Properties.Remove("Name");


            }

            // Replacing MainPage discards the whole current navigation stack, so the user cannot
            // go back to this page after signing out.
            Application.Current.MainPage = new MainPage();

           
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
            // MessagesPage is pushed onto this page's navigation stack rather than shown modally.
            await Navigation.PushAsync(new Garvotor.MessagesPage());
        }
    }
}
