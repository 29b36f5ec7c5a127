/*
 * Shows one prescription's title, doctor, date and tests. The constructor keeps the prescription
 * id and raises the loading dialog. OnAppearing borrows Prescription.LoadPrescription, which
 * fetches the record and passes its "prescription" object to the callback here; Portal.Get then
 * hides the dialog. The toolbar handlers match those of the other portal pages.
 */
using Acr.UserDialogs;
using App2.Models;
using App2.Restapi;
using Garvotor;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    /// <summary>
    /// One prescription and the medical tests it holds.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Medicaltest : ContentPage
    {
        private readonly string _PRID;

        public Medicaltest(string prid)
        {
            _PRID = prid;
            InitializeComponent();
            UserDialogs.Instance.ShowLoading("Loading...");
        }

        protected override async void OnAppearing()
        {
            // Same request as the Prescription page; only the list differs, "tests" here against
            // "medicines" there. A missing key makes ToString or ToObject throw on null, which
            // Portal.Get turns into its "Something Went Wrong.." alert.
            await Prescription.LoadPrescription(this, _PRID, token =>
            {
                Titlelabel.Text = token["prescription_title"].ToString();
                Doctorlabel.Text = token["doctor_name"].ToString();
                Datelabel.Text = token["created_at"].ToString();
                MyListView.ItemsSource = token["tests"].ToObject<List<Medicaltestdata>>();
            });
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
