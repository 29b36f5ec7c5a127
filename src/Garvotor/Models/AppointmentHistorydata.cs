/*
 * One history entry of an appointment: its number, date, time, who acted and in what role, the
 * action and its reason.
 */
namespace Garvotor.Models
{
    public class AppointmentHistorydata
    {
        public string appointment_number { get; set; }
        public string date { get; set; }
        public string time { get; set; }
        public string role { get; set; }
        public string user_name { get; set; }
        public string action { get; set; }
        public string reason { get; set; }
    }
}
