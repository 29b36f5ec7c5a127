// Stand-in for the Acr.UserDialogs package, which no registry here serves: only the members the
// app calls. The phone's host sets Instance to its own dialogs.
namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title = null);
        void HideLoading();
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; }
    }
}
