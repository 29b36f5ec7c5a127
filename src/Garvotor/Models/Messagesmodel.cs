/*
 * A message's title, sender, body and time; created_at parses to DateTime.
 */
namespace Garvotor.Models
{
    public class Messagesmodel
    {
        public string title { get; set; }
        public string from { get; set; }
        public string message { get; set; }
        public System.DateTime created_at { get; set; }
    }
}
