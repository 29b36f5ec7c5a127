/*
 * Shows a welcome page that, five seconds after appearing, hides the loading dialog and usually
 * replaces the app's main page with MainPage, depending on whether a stored "ID" property exists
 * and on userDetails.Id.
 */
using App2.Restapi;
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Welcome : ContentPage
    {
        public Welcome()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            bool logged_status = Temp.loggedin;
            // The login page below replaces this page as the main page, so this runs only once.
            await Task.Delay(5000);

            // With no stored "ID", the page is replaced only when userDetails.Id is empty;
            // otherwise this page stays on screen with the dialog hidden.
            if (!Application.Current.Properties.ContainsKey("ID"))
            {
                UserDialogs.Instance.HideLoading();
                if(userDetails.Id != "")
                {
            
                    UserDialogs.Instance.HideLoading();

                }
                else
                {
                    Application.Current.MainPage = new MainPage();
                    UserDialogs.Instance.HideLoading();
                }
                

             }
            else
            {
                UserDialogs.Instance.HideLoading();

                Application.Current.MainPage = new MainPage();
            }



        }
    }
}
