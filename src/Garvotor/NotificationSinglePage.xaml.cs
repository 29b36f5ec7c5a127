/*
 * Shows one notification's title, text and creation time on a detail page, with toolbar actions
 * for signing out, changing the password, opening notifications and opening messages. The
 * constructor stores the notification, and its fields are copied into the labels each time the
 * page appears. Sign-out clears the login state and swaps the root page, while the other handlers
 * push pages onto the current navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Acr.UserDialogs;
using App2;
using App2.Models;
using App2.Restapi;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Garvotor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationSinglePage : ContentPage
    {
        public List<App2.Models.Notification> listnotification = new List<App2.Models.Notification>();
        public App2.Models.Notification listnotificationc = new App2.Models.Notification();

        public NotificationSinglePage(App2.Models.Notification notification)
        {
			InitializeComponent();

            // The argument must not be null, because OnAppearing reads its fields without
            // checking.
            listnotificationc = notification;
        }

        protected override void OnAppearing()
        {
            Name.Text = this.listnotificationc.title;
            Specialisation.Text = this.listnotificationc.text;
            Registration_number.Text = this.listnotificationc.created_at.ToString();

            // Dismisses any loading indicator still shown, once the labels are filled.
            UserDialogs.Instance.HideLoading();
        }

        async void Signout_Clicked(object sender, EventArgs e)
        {
            Temp.loggedin = false;
            userDetails.Id = "";
            // The stored "Name" entry is removed only when "ID" exists as well.
            if (Application.Current.Properties.ContainsKey("ID"))
            {
                Application.Current.Properties.Remove("ID");
                Application.Current.Properties.Remove("Name");
            }

            // The start page replaces the current stack rather than being pushed over it.
            Application.Current.MainPage = new MainPage();
        }
        async void Changepasss_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangePassword());
        }
        async void Notify_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new App2.Notification());
        }
        //Messages Page
        async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MessagesPage());
        }

        
    }
}
