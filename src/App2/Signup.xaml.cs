/*
 * Modal sign-up page that posts name, email, mobile and password through Portal.Post. On success
 * Portal.Post alerts the portal's message and closes the modal; on refusal it alerts "Email Or
 * Mobile Already Registered". Leaving the page in any way resets Temp.signupcout to 0.
 */
using System;
using System.Collections.Generic;
using App2.Restapi;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Signup : ContentPage
    {
        const string SignupWebServiceUrl = "https://clinic-portal.example/api/index/signup";

        public Signup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// However the page closes, the login page's Sign Up button works again.
        /// </summary>
        protected override void OnDisappearing()
        {
            Temp.signupcout = 0;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // The success path pops this modal, which raises OnDisappearing and so resets the
            // counter as well.
            await Portal.Post(this, SignupWebServiceUrl, new Dictionary<string, string>
            {
                { "name", Name.Text },
                { "email", Email.Text },
                { "mobile", Mobile.Text },
                { "password", Password.Text },
            }, "Email Or Mobile Already Registered");
        }

        private async void Cancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
