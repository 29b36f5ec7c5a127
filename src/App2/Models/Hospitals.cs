/*
 * A hospital row from the hospital list; HospitalList passes hospital_id onward.
 */
namespace App2.Models
{
    public class Hospitals
    {
        public string hospital_id { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public string phone_number { get; set; }
    }
}
