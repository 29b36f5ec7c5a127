/*
 * Lists the hospitals the portal returns for the logged-in user and opens one when its row is
 * chosen. The constructor turns on the back button, sets Temp.IsCloseApp to 0 and raises the
 * loading dialog. OnAppearing then fetches through Portal.Get, binds the "hospitals" array to
 * MyListView and leaves Portal.Get to hide the dialog. Because OnAppearing runs on every
 * appearance, returning from a pushed page fetches the list again. The toolbar handlers sign out
 * or push the password, notification and message pages.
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
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HospitalList : ContentPage
    {
        private const string LoginWebServiceUrl = "https://clinic-portal.example/api/index/hospitals";

        public HospitalList()
        {
            NavigationPage.SetHasBackButton(this, true);
            InitializeComponent();
            Temp.IsCloseApp = 0;
            UserDialogs.Instance.ShowLoading("Loading...");
        }

        protected override async void OnAppearing()
        {
            // With userDetails.Id "42" the request ends in "?user_id=42"; after sign-out Id is "",
            // so the query carries no id.
            await Portal.Get(this, LoginWebServiceUrl + "?user_id=" + userDetails.Id,
                token => MyListView.ItemsSource = token["hospitals"].ToObject<List<Hospitals>>());
        }

        private async void MyListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises this again with no item, which is ignored.
            var item = e.SelectedItem as Hospitals;
            if (item == null)
                return;
            // Cleared before the push so the same row can be chosen again on return.
            MyListView.SelectedItem = null;
            await Navigation.PushAsync(new HospitalSingledetails(item.hospital_id));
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
