/*
 * Shows one message handed in by the caller, copying its title, sender, body and creation time
 * into labels each time the page appears and then hiding the shared loading dialog. The toolbar
 * handlers either push other pages onto the navigation stack or sign out by clearing in-memory
 * login state and the stored ID and Name properties before replacing the main page.
 */
using System;
using System.Collections.Generic;
using Garvotor.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2.Restapi;

namespace Garvotor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MessageSinglePage : ContentPage
	{
        public List<Messagesmodel> listnotification = new List<Messagesmodel>();
        public Messagesmodel listnotificationc = new Messagesmodel();
        public MessageSinglePage(Messagesmodel messagesmodel)
		{
                   
            InitializeComponent();
            // OnAppearing reads this field, so a null model here would throw there.
            listnotificationc = messagesmodel;

        }
        protected override void OnAppearing()
        {
            Name.Text = listnotificationc.title;
            From.Text = listnotificationc.from;
            Specialisation.Text = listnotificationc.message;
            Registration_number.Text = listnotificationc.created_at.ToString();
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }
        async void Signout_Clicked(object sender, EventArgs e)
        {


            Temp.loggedin = false;
            userDetails.Id = "";

            // Name is removed only when ID is present, so a stored Name without an ID stays.
            if (Application.Current.Properties.ContainsKey("ID"))
            {
                Application.Current.Properties.Remove("ID");
                Application.Current.Properties.Remove("Name");

            }


            // Replaces the whole stack, so this page is not left underneath.
            Application.Current.MainPage = new App2.MainPage();
        }
        async void Changepasss_Clicked(object sender, EventArgs e)
        {

            await Navigation.PushAsync(new App2.ChangePassword());
        }
        async void Notify_Clicked(object sender, EventArgs e)
        {


            await Navigation.PushAsync(new App2.Notification());
        }
        async void ToolbarItem_Clicked(object sender, EventArgs e)
        {

            // Each tap pushes a fresh MessagesPage on top of this one.
            await Navigation.PushAsync(new MessagesPage());
        }


    }
}
