/*
 * Summary of a doctor: its two ids, name, hospital, branch, department and status, all held as
 * strings.
 */
namespace App2.Models
{
    public class Doctors
    {
        public string doctor_id { get; set; }
        public string unique_id { get; set; }
        public string name { get; set; }
        public string hospital_name { get; set; }
        public string branch_name { get; set; }
        public string department_name { get; set; }
        public string status { get; set; }
    }
}
