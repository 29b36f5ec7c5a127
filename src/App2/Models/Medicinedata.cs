/*
 * One entry of a prescription's medicines list: name, dosage and duration.
 */
namespace App2.Models
{
    public class Medicinedata
    {
        public string name { get; set; }
        public string dosage { get; set; }
        public string duration { get; set; }
    }
}
