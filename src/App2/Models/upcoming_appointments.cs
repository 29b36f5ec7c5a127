/*
 * One upcoming appointment with its ids, doctor, hospital, branch, date, start and end times and
 * next appointment, all strings. Upcomingappointmentsingle shows all fields but appointment_id and
 * doctor_id, and hands appointment_id to AppointmentHistory.
 */
namespace App2.Models
{
    public class upcoming_appointments
    {
        public string appointment_id { get; set; }
        public string appointment_number { get; set; }
        public string doctor_id { get; set; }
        public string doctor_name { get; set; }
        public string hospital_name { get; set; }
        public string branch_name { get; set; }
        public string appointment_date { get; set; }
        public string appointment_time_start { get; set; }
        public string appointment_time_end { get; set; }
        public string next_appointment { get; set; }
    }
}
