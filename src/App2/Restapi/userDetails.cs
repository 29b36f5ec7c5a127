namespace App2.Restapi
{
    /// <summary>
    /// The logged-in user's user_id (Id) and unique_id (UId); empty when nobody is logged in.
    /// </summary>
    public static class userDetails
    {
        public static string Id = "";
        public static string UId = "";
    }
}
