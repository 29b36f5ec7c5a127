/*
 * A prescription's id, title and creation time, with the time kept as text.
 */
namespace App2.Models
{
    public class OutstandingPrescription
    {
        public string prescription_id { get; set; }
        public string prescription_title { get; set; }
        public string created_at { get; set; }
    }
}
