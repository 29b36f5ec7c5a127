/*
 * Entry subclass that adds no behavior, giving a separate control type.
 */
using Xamarin.Forms;

namespace App2
{
    public class CustomEntry : Entry
    {
        public CustomEntry()
        {
        }
    }
}
