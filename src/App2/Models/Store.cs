/*
 * A medical store's name, owner mobile and address, and the hospital and branch it belongs to.
 */
namespace App2.Models
{
    public class Store
    {
        public string name { get; set; }
        public string owner_mobile { get; set; }
        public string address { get; set; }
        public string hospital_name { get; set; }
        public string branch_name { get; set; }
    }
}
