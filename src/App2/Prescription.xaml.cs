/*
 * Shows one prescription's title, doctor, date and medicines, and holds LoadPrescription, the
 * fetch that Medicaltest reuses for the same record. The constructor keeps the id and raises the
 * loading dialog. OnAppearing calls LoadPrescription, whose callback fills the labels and binds
 * the "medicines" array; Portal.Get hides the dialog when it is done.
 */
using Acr.UserDialogs;
using App2.Models;
using App2.Restapi;
using Garvotor;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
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
            await LoadPrescription(this, _PRID, token =>
            {
                Titlelabel.Text = token["prescription_title"].ToString();
                Doctorlabel.Text = token["doctor_name"].ToString();
                Datelabel.Text = token["created_at"].ToString();
                MyListView.ItemsSource = token["medicines"].ToObject<List<Medicinedata>>();
            });
        }

        /// <summary>
        /// Fetches one prescription for this page and Medicaltest and hands it to show.
        /// </summary>
        internal static Task LoadPrescription(Page page, string prid, Action<JToken> show)
        {
            // With prid "15" the request ends in "?prescription_id=15", and show gets
            // answer["prescription"], so callers read fields such as "doctor_name" straight off
            // it. The page argument is where Portal.Get shows any alert.
            return Portal.Get(page, LoginWebServiceUrl + "?prescription_id=" + prid, answer => show(answer["prescription"]));
        }

        async void Signout_Clicked(object sender, EventArgs e)
        {
            // Signing out clears the in-memory login and the stored ID and Name, then replaces
            // MainPage, dropping the whole page stack; Name is removed only when ID is present.
            Temp.loggedin = false;
            userDetails.Id = "";
            if (Application.Current.Properties.ContainsKey("ID"))
            {
                Application.Current.Properties.Remove("ID");
                Application.Current.Properties.Remove("Name");
            }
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

        async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MessagesPage());
        }
    }
}
