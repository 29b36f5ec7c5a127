/*
 * A notification's title, text and creation time, parsed into a DateTime.
 */
namespace App2.Models
{
    public class Notification
    {
        public string title { get; set; }
        public string text { get; set; }
        public System.DateTime created_at { get; set; }
    }
}
