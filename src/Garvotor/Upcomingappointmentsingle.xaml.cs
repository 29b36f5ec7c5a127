/*
 * Shows one upcoming appointment from the object it is given, with no request or loading dialog,
 * and offers its history. The constructor copies the fields into labels and keeps the object, so
 * History_Clicked can pass appointment_id and the appointment itself to AppointmentHistory. The
 * toolbar handlers sign out or push the password, notification and message pages.
 */
using App2;
using App2.Models;
using App2.Restapi;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Garvotor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Upcomingappointmentsingle : ContentPage
    {
        private readonly upcoming_appointments _appointment;

        public Upcomingappointmentsingle(upcoming_appointments appointment)
        {
            // Must run first, because the labels written below are created here; a null
            // appointment throws on the first field read.
            InitializeComponent();
            _appointment = appointment;
            Appointment_number.Text = appointment.appointment_number;
            Doctor_name.Text = appointment.doctor_name;
            Hospital_name.Text = appointment.hospital_name;
            Branch_name.Text = appointment.branch_name;
            Appointment_date.Text = appointment.appointment_date;
            Appointment_time_start.Text = appointment.appointment_time_start;
            Appointment_time_end.Text = appointment.appointment_time_end;
            Next_appointment.Text = appointment.next_appointment;
        }

        async void History_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AppointmentHistory(_appointment.appointment_id, _appointment));
        }

        async void Signout_Clicked(object sender, EventArgs e)
        {
            // Signing out clears Temp.loggedin and userDetails.Id and drops the stored ID and
            // Name, with Name removed only when ID exists. It then replaces MainPage, discarding
            // every pushed page.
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
            await Navigation.PushAsync(new App2.Notification());
        }

        async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MessagesPage());
        }
    }
}
