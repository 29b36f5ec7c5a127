namespace App2
{
    /// <summary>
    /// Implemented by the Android head (not part of this project) and found through DependencyService.
    /// </summary>
    public interface IAndroidMethods
    {
        void CloseApp();
    }
}
