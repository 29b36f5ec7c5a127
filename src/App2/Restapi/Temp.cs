namespace App2.Restapi
{
    /// <summary>
    /// App-wide flags: whether the back button may close the app, whether a user is logged in,
    /// and how many times Sign Up was tapped while its page is open.
    /// </summary>
    public static class Temp
    {
        public static int IsCloseApp;
        public static bool loggedin;
        public static int signupcout;
    }
}
