/*
 * Holds a single app-wide login name in a static field, null until set.
 */
namespace App2.Sessions
{
    public static class Session
    {
        public static string LoginName;
    }
}
