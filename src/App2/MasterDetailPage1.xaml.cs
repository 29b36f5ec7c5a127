/*
 * Builds a menu-driven shell whose detail area is rebuilt on each menu selection. The constructor
 * subscribes to the menu list's selection event. The handler creates the selected item's target
 * page as a new detail root titled "Dashboard", closes the menu and clears the selection. It then
 * pushes a page chosen by comparing the item's title with fixed strings. Some titles instead show
 * an alert and open another instance of this page modally.
 */
using App2.Restapi;
using Garvotor;
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailPage1 : MasterDetailPage
    {
        /// <summary>
        /// Incremented on every selection event and reset to zero by some branches.
        /// </summary>
        public int count = 0;

        public MasterDetailPage1()
        {
            InitializeComponent();

            Temp.IsCloseApp = 1;
            NavigationPage.SetHasNavigationBar(this, false);
          
            MasterPage.ListView.ItemSelected += ListView_ItemSelected;

        }
        /// <summary>
        /// On Android asks the platform service to close the app, then returns the base back-button
        /// result.
        /// </summary>
        private async Task<bool> listSelected()
        {

            if (Device.OS == TargetPlatform.Android)
            {
                DependencyService.Get<IAndroidMethods>().CloseApp();
            }
            return (base.OnBackButtonPressed());
        }
        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            count++;
            var item = e.SelectedItem as MasterDetailPage1MenuItem;


            // Clearing SelectedItem below raises this event again with a null item, and this guard
            // ends that second call. Because count is incremented first, one tap raises count by
            // two unless a branch resets it.
            if (item == null)
                return;

            // TargetType must be a Page type with a public parameterless constructor, or this
            // throws.
            var page = (Page)Activator.CreateInstance(item.TargetType);
            page.Title = "Dashboard";

            // Replacing Detail starts a fresh stack, so each push below lands directly on this new
            // root.
            Detail = new NavigationPage(page);
            
            IsPresented = false;



            MasterPage.ListView.SelectedItem = null;
            // Title matching is exact and case-sensitive; "orders" and "Tset" match only those
            // spellings.
            if (item.Title == "Hospitals")
            {
                await Detail.Navigation.PushAsync(new HospitalList()); 


            }
            else if (item.Title == "Doctors")
            {
                await Detail.Navigation.PushAsync(new DoctorsList());
                count = 0;

            }
           else if (item.Title == "Medical Stores")
            {
                await Detail.Navigation.PushAsync(new MedicalstoreList());
                                            

            }
            else if (item.Title == "Profile")
            {
                await Detail.Navigation.PushAsync(new UpdateProfile());
               
            }
            else if (item.Title == "Appointments")
            {
                await Detail.Navigation.PushAsync(new AppointmentTabbedpage());
                            
            }
            else if (item.Title == "Medical Labs")
            {

                await DisplayAlert("Info","Work in Progress ", "OK")
;
                // Pushes onto this page's own navigation, not Detail's, so each such tap stacks
                // another full shell.
                await Navigation.PushModalAsync(new MasterDetailPage1());
                
            }
            else if (item.Title == "In-Patients History")
            {

                await DisplayAlert("Info", "Work in Progress ", "OK")
;
                await Navigation.PushModalAsync(new MasterDetailPage1());

            }
            else if (item.Title == "Health Records")
            {
               await DisplayAlert("Info", "Work in Progress ", "OK")
;
                await Navigation.PushModalAsync(new MasterDetailPage1());

            }
            else if (item.Title == "orders")
            {
                await DisplayAlert("Info", "Work in Progress ", "OK")
;
                count = 0;

            }
            else if (item.Title == "Tset")
            {
                await Navigation.PushModalAsync(new NavigationPage(new NavigationPage(new Page2())));
            }
            else if (item.Title == "About")
            {
                await Detail.Navigation.PushAsync(new AboutPage());

            }
            else if (item.Title == "Dashboard")
            {
               count = 0;
            }
            else
            {
                // Any title not matched above only shows the alert and resets count.
                await DisplayAlert("Info", "Work in Progress ", "OK")
;
                count = 0;

            }
        }

    }
}
