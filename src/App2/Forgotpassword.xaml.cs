/*
 * Modal page that posts the typed email or mobile, under the key "emailormobile", to the
 * forgot-password endpoint through Portal.Post. On success Portal.Post shows the portal's message
 * and closes this modal; on a refused request it alerts "No User Found With That Email Or Mobile".
 * Cancel closes the modal without a request.
 */
using System;
using System.Collections.Generic;
using App2.Restapi;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Forgotpassword : ContentPage
    {
        const string ForgotWebServiceUrl = "https://clinic-portal.example/api/index/forgotPassword";

        public Forgotpassword()
        {
            InitializeComponent();
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            await Portal.Post(this, ForgotWebServiceUrl, new Dictionary<string, string>
            {
                { "emailormobile", Email.Text },
            }, "No User Found With That Email Or Mobile");
        }

        private async void Cancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
