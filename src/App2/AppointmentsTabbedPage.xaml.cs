/*
 * A tabbed page built from its XAML, whose back handler opens a new MasterDetailPage1 modally.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsTabbedPage : TabbedPage
    {
        public AppointmentsTabbedPage()
        {
            // Builds the tabs declared in the XAML; without this call the page has no children.
            this.InitializeComponent();
        }

        private async void Back_Clicked(object sender, EventArgs e)
        {
            // Pushes a fresh instance on top of this page instead of popping back to an earlier
            // one.
            await Navigation.PushModalAsync(new MasterDetailPage1());
        }
    }
}
