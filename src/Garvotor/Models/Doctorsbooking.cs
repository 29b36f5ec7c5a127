/*
 * A doctor as offered for booking: both ids, name, availability and branch address, all strings.
 */
namespace Garvotor.Models
{
    public class Doctorsbooking
    {
        public string doctor_id { get; set; }
        public string unique_id { get; set; }
        public string name { get; set; }
        public string availability { get; set; }
        public string branch_address { get; set; }
    }
}
