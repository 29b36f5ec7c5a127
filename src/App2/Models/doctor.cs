/*
 * Full doctor record read from the "doctor" object of the portal answer. DoctorDetails copies
 * every field except doctor_id into a label, and all values stay strings as sent.
 */
namespace App2.Models
{
    public class doctor
    {
        public string doctor_id { get; set; }
        public string unique_id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string qualification { get; set; }
        public string specialisation { get; set; }
        public string department_name { get; set; }
        public string hospital_name { get; set; }
        public string branch_name { get; set; }
        public string availability { get; set; }
        public string status { get; set; }
    }
}
