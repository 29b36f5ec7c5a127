/*
 * Lets a signed-in user book an appointment with a doctor, and offers toolbar links to other pages
 * plus sign-out. Each time the page appears it loads the doctor list. Picking a doctor stores its
 * id in the static DID and shows its availability and branch address. A tap then posts the doctor
 * id and chosen date to get the free time slots for the picker. Submitting posts the doctor id,
 * slot, user id, date and reason, so the doctor must be picked and slots loaded before a booking
 * can pass the checks.
 */
using System;
using System.Collections.Generic;
using App2;
using App2.Restapi;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using Garvotor.Models;

namespace Garvotor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAppointmentMenuappointments : ContentPage
    {
        /// <summary>
        /// Endpoint for the booking POST sent by Button_Clicked.
        /// </summary>
        const string Addappointment = @"https://booking.example/api/index/addAppointment";
        /// <summary>
        /// Endpoint for the GET that returns the doctor list under a "doctors" key.
        /// </summary>
        const string Doctorsforappointment = @"https://booking.example/api/index/doctorsForAppointment";
        /// <summary>
        /// Endpoint for the POST that returns free slots under an "available_time_slot" key.
        /// </summary>
        const string availableTimeSlot = @"https://booking.example/api/index/availableTimeSlot";
        /// <summary>
        /// This is static, so the chosen doctor id is shared by every instance of this page. It is
        /// cleared whenever the doctor list is loaded, and set when a doctor is picked.
        /// </summary>
        public static string DID = "";
        /// <summary>
        /// Shows the back button and resets the shared Temp.IsCloseApp flag to 0 whenever the page
        /// is built.
        /// </summary>
        public AddAppointmentMenuappointments()
        {
            NavigationPage.SetHasBackButton(this, true);
            InitializeComponent();
            Temp.IsCloseApp = 0;
        }

        /// <summary>
        /// Async void, so the page can show before the doctor list arrives; any fault after the
        /// await is not seen by the caller.
        /// </summary>
        protected override async void OnAppearing()
        {          
            await doctorsforappointmnet();
        }

        /// <summary>
        /// Fills the Doctor picker from the service and clears the doctor details shown and the
        /// doctor id. It runs on every appearance, so coming back to the page reloads the list. It
        /// always returns an empty string.
        /// </summary>
        public async Task<String> doctorsforappointmnet()
        {
          
            try
            {
               
                Address.Text = "";
                Availability.Text = "";
                DID = "";
                this.Availability.IsVisible = true;

                // A new client is built for each call, and the same Basic auth and API key headers
                // are repeated in each request method of this page.
                var client = new HttpClient(new HttpClientHandler());


                string credentials = @"<api-user>:<api-password>";
                // Basic auth needs "user:password" Base64-encoded; the bytes come from
                // Encoding.Default.
                credentials = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(credentials));
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", credentials);
                client.DefaultRequestHeaders.Add("X-API-KEY".ToString(), "<api-key>".ToString());
                // Reads userDetails.UId, which throws if UId is null; the value is not sent with
                // this request.
                String Email = userDetails.UId.ToString();
                try
                {

                    HttpResponseMessage response = await client.GetAsync(Doctorsforappointment);

                  
                    if (response.IsSuccessStatusCode)
                    {
                      
                            var responseString = await response.Content.ReadAsStringAsync();
                            var str = responseString.ToString();
                            List<Doctorsbooking> items;
                            JToken token = JObject.Parse(str);

                            // Throws if the body has no "doctors" key, and the inner catch then
                            // shows "Something Went Wrong..".
                            items = token["doctors"].ToObject<List<Doctorsbooking>>();


                            // Setting a new ItemsSource clears the picker selection, which raises
                            // Doctor_SelectedIndexChanged with no selected item.
                            Doctor.ItemsSource = items.ToList();


                            UserDialogs.Instance.HideLoading();

                        
                    }
                   
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        await DisplayAlert("Alert", "Bad Request ", "Got it!");
                    }
                }
                catch (Exception handleException)
                {
                   

                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
                }
                var a = DateTime.Now.ToShortDateString();
            }
            catch (Exception ex) { UserDialogs.Instance.HideLoading(); }
            // Runs after both success and failure, so the loading dialog is closed on every path
            // that reaches the return.
            UserDialogs.Instance.HideLoading();
            return "";

        }



       
        private async void Changepasss_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangePassword());
        }

        /// <summary>
        /// Clears the login flag, the user id and the stored ID and Name, then swaps the root page
        /// so the back stack cannot return here.
        /// </summary>
        private async void Signout_Clicked(object sender, EventArgs e)
        {
            Temp.loggedin = false;
            userDetails.Id = "";
            // Name is only removed when ID is present, so a stored Name with no ID stays.
            if (Application.Current.Properties.ContainsKey("ID"))
            {
                Application.Current.Properties.Remove("ID");
                Application.Current.Properties.Remove("Name");
            }

            Application.Current.MainPage = new MainPage();
        }

        private async void Notify_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Notification());
        }

        /// <summary>
        /// Two passes of checks run in order; the first only prompts about a missing doctor or
        /// slot, and execution then reaches the second check either way.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            // The button stays disabled while the request runs, blocking repeat bookings from
            // quick taps; each branch below turns it back on.
            this.Buttonaddappointmnet.IsEnabled = false;
            UserDialogs.Instance.ShowLoading("Loading...");
            // && binds tighter than ||, so this is true when no slot is picked, or when DID is
            // null and no doctor is picked.
            if (DID == null && Doctor.SelectedIndex == -1 || Timeslots.SelectedItem == null)
            {

                UserDialogs.Instance.HideLoading();
                if (Doctor.SelectedIndex == -1)
                {
                    await DisplayAlert("Required", "Please Select Doctors ", "Ok");
                }
                else if (Timeslots.SelectedItem == null)
                {
                    await DisplayAlert("Required", "Please Select  Timeslots", "Ok"); } 
                this.Buttonaddappointmnet.IsEnabled = true;
            }
            else
            {
                UserDialogs.Instance.HideLoading();
            }
         // Both "Time slot not available" literals are the same interned string, so this reference
         // check matches the placeholder item that TimeslotsFunction puts in on a failed lookup.
         if (Reason.Text != "" && DID != "" && Timeslots.SelectedItem != (object)"Time slot not available")
            {
             
                try
                {
                    // DID holds the id set by the doctor handlers; an empty value never gets here
                    // because of the check above.
                    string doctorid = DID.ToString();


                    var client = new HttpClient(new HttpClientHandler());


                    string credentials = @"<api-user>:<api-password>";
                    credentials = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(credentials));
                    client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", credentials);
                    client.DefaultRequestHeaders.Add("X-API-KEY".ToString(), "<api-key>".ToString());
                    String Email = userDetails.UId.ToString();
                    // The slot is sent as the text shown in the picker.
                    var timeslots = Timeslots.SelectedItem.ToString();
                    var userid = userDetails.Id.ToString();
                    var values = new Dictionary<string, string>
                    {             
                    { "doctor_id", doctorid },
                    { "available_slot", timeslots },
                    { "user_id",  userid},
                    { "appointment_date", Appointment.Date.ToShortDateString()},
                    { "reason", Reason.Text},         
                     };

                    // Sends the fields as an application/x-www-form-urlencoded body.
                    var content = new FormUrlEncodedContent(values);

                    try
                    {
                        HttpResponseMessage response = await client.PostAsync(Addappointment, content);
                        if (response.IsSuccessStatusCode)
                        {
                           
                                var responseString = await response.Content.ReadAsStringAsync();
                                var str = responseString.ToString();
                                JToken token = JObject.Parse(str);                               
                                // The server message is read but the user sees a fixed success
                                // text.
                                var message = token["message"];                               
                                await DisplayAlert("Success", "Appointment Created Successfully", "ok");
                                UserDialogs.Instance.HideLoading();

                                // Opens the main page modally after the user closes the success
                                // alert.
                                await Navigation.PushModalAsync(new MasterDetailPage1());
                                this.Buttonaddappointmnet.IsEnabled = true;
                        }                                    
                        else if(response.StatusCode==System.Net.HttpStatusCode.BadRequest) 
                        {
                            UserDialogs.Instance.HideLoading();
                            await DisplayAlert("Alert", "You Can not Book More Than 2 Appointments Per Day", "Got it!");
                            this.Buttonaddappointmnet.IsEnabled = true;
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            await DisplayAlert("Alert", "Bad Request ", "Got it!");
                            this.Buttonaddappointmnet.IsEnabled = true;
                        }
                    }
                    catch (Exception handleException)
                    {

                        UserDialogs.Instance.HideLoading();
                        await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
                        this.Buttonaddappointmnet.IsEnabled = true;
                    }
                }
                catch (Exception ex) { this.Buttonaddappointmnet.IsEnabled = true; UserDialogs.Instance.HideLoading(); }

            }
            else
            {
                UserDialogs.Instance.HideLoading();
                this.Buttonaddappointmnet.IsEnabled = true;
                // Only the first failing reason is reported, in the order reason, slot, doctor.
                if (Reason.Text == "")
                {
                    await DisplayAlert("Required", "Please Fill   Reason", "Ok");
                }
                else if (Timeslots.SelectedItem == (object)"Time slot not available")
                {
                    await DisplayAlert("Required", "Please Fill Timeslot", "Ok");
                }
                else if (DID == "")
                {
                    await DisplayAlert("Required", "Please Fill Doctor ID", "Ok");
                }
            }
        }
        /// <summary>
        /// Loads free slots for DID on the given date into the Timeslots picker. id 0 only fills
        /// the picker; any other value also hides the label, shows the picker and focuses it.
        /// </summary>
        public async void TimeslotsFunction(string datebooking,int id)
        {


            // The picker is emptied before the request, so an exception leaves it with no items.
            List<string> list = new List<string>();
            Timeslots.ItemsSource = list;

            try
            {


                // Throws if DID is null, which the outer catch handles by resetting the label.
                string doctorid = DID.ToString();

                var client = new HttpClient(new HttpClientHandler());


                string credentials = @"<api-user>:<api-password>";
                credentials = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(credentials));
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", credentials);
                client.DefaultRequestHeaders.Add("X-API-KEY".ToString(), "<api-key>".ToString());
                String Email = userDetails.UId.ToString();
                var values = new Dictionary<string, string>
                    {
                    { "doctor_id", doctorid },
                    { "date", datebooking},
                   };

                // Posts doctor_id and date as form fields; the date comes in already formatted by
                // the caller.
                var content = new FormUrlEncodedContent(values);
                try
                {

                    HttpResponseMessage response = await client.PostAsync(availableTimeSlot, content);


                    if (response.IsSuccessStatusCode)
                    {
                  
                        var responseString = await response.Content.ReadAsStringAsync();
                        var str = responseString.ToString();

                        string[] timeslot;
                        JToken token = JObject.Parse(str);

                        // A missing "available_time_slot" key makes this throw, and the catch
                        // below then leaves the picker empty and tells the user.
                        timeslot = token["available_time_slot"].ToObject<string[]>();





                        UserDialogs.Instance.HideLoading();

                        // A string array is set as the source; with id 0 the picker stays hidden
                        // behind the label.
                        Timeslots.ItemsSource = timeslot;
                        if (id == 0)
                        {
                            selectlabel.Text = "Select time slot";
                            UserDialogs.Instance.HideLoading();
                        }
                        else {
                            selectlabel.Text = "Select time slot";
                            this.selectlabel.IsVisible = false;                            
                            this.Timeslots.IsVisible = true;
                            UserDialogs.Instance.HideLoading();
                            // Focusing a Xamarin.Forms Picker opens its list, so the user picks a
                            // slot right away.
                            this.Timeslots.Focus();
                          
                        }
                        UserDialogs.Instance.HideLoading();
                        return;
                                                                                              
                       
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        // On a non-success reply, one placeholder item is shown instead of slots;
                        // Button_Clicked refuses this item by reference.
                        ObservableCollection<string> timeslot = new ObservableCollection<string>() { "Time slot not available" };

                       
                        selectlabel.Text = "Select time slot";
                        Timeslots.ItemsSource = timeslot;
                        // Both branches return; only a nonzero id also opens the picker.
                        if (id == 0) {
                           
                            UserDialogs.Instance.HideLoading();
                            return;
                        }
                        else
                        {
                          
                            UserDialogs.Instance.HideLoading();
                            this.Timeslots.Focus();
                            return;
                        }

                        
                    }
                }
                catch (Exception handleException)
                {
                    selectlabel.Text = "Select time slot";
                   

                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Alert", "Something Went Wrong..", "Got it!");
                    return;
                   
                }
            }
            catch (Exception ex) {
              


                selectlabel.Text = "Select time slot";

                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// A date change hides the slot picker, so slots must be loaded again for the new date
        /// before booking.
        /// </summary>
        private async void Appointment_DateSelected(object sender, DateChangedEventArgs e)
        {
            selectlabel.Text = "Select time slot";
            // The picker date is compared with today's local date, the date the user sees.
            if (e.NewDate.Date < DateTime.Today)
            {
                Buttonaddappointmnet.IsEnabled = false;
                Timeslots.IsVisible = false;
                selectlabel.IsVisible = true;
                await DisplayAlert("Info", "Sorry can't Book an Appointment For the Date You have selected", "ok");
            }
            else
            {
                Buttonaddappointmnet.IsEnabled = true;
                // The formatted string is not used.
                e.NewDate.Date.ToShortDateString();
                Timeslots.IsVisible = false;
                selectlabel.IsVisible = true;
                UserDialogs.Instance.HideLoading();
            }
        }

        private  async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
          
            await Navigation.PushAsync(new MessagesPage());
        }

        /// <summary>
        /// Stores the picked doctor's id and details, and hides the slot picker so slots from the
        /// last doctor cannot be booked.
        /// </summary>
        private void Doctor_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectlabel.Text = "Select time slot";

            // SelectedItem is null after the list is reloaded, and then DID stays as cleared by
            // the loader.
            if (Doctor.SelectedItem != null)
            {
                // A non-Doctorsbooking item would make the cast null and the next line throw.
                var selectedDoctor = Doctor.SelectedItem as Doctorsbooking;
                DID = selectedDoctor.doctor_id;
                Availability.Text = selectedDoctor.availability;
                Address.Text = selectedDoctor.branch_address;
                Appointment.Date.ToShortDateString();
                Timeslots.IsVisible = false;
                selectlabel.IsVisible = true;

            }
            // Runs even with no selection, so the label shows in place of the picker in both
            // cases.
            Timeslots.IsVisible = false;
            selectlabel.IsVisible = true;
           
            

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
          

        }

        /// <summary>
        /// Handles the tap that loads slots: rejects past dates, needs a picked doctor, then
        /// refreshes the doctor details and requests the slots.
        /// </summary>
        private  async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            if (Appointment.Date < DateTime.Today)
            {
                await DisplayAlert("Info", "Sorry can't Book an Appointment For the Date You have selected", "ok");
            }
            else { 
            selectlabel.Text = "Please Wait...";
            if (Doctor.SelectedItem!=null){
            var selectedDoctor = Doctor.SelectedItem as Doctorsbooking;
            // DID is set again here so the request uses the doctor picked at tap time.
            DID = selectedDoctor.doctor_id;
            Availability.Text = selectedDoctor.availability;
            Address.Text = selectedDoctor.branch_address;
            // Example: on a device using month/day/year, 5 March 2024 is sent as "3/5/2024".
            var bookdate = Appointment.Date.ToShortDateString();
            int showtimeslot = 1;
            // TimeslotsFunction is async void and not awaited, so HideLoading on the next line
            // runs as soon as the request starts, and 1 asks it to open the picker once slots
            // arrive.
            TimeslotsFunction(bookdate,showtimeslot);
             UserDialogs.Instance.HideLoading();}
            else
            {

                // Puts back the prompt that was replaced by "Please Wait...".
                selectlabel.Text = "Select time slot";
                UserDialogs.Instance.HideLoading();

                await DisplayAlert("Info", "Please select Doctor", "ok");

            }
          }

        }
    }
}
