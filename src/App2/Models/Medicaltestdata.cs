/*
 * One entry of a prescription's tests list: name and instructions.
 */
namespace App2.Models
{
    public class Medicaltestdata
    {
        public string name { get; set; }
        public string instructions { get; set; }
    }
}
