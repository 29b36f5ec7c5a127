/*
 * A Xamarin.Forms page that hides the shared loading dialog when built and sends the back button
 * to a modal MasterDetailPage1.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UpcomingScreenDummy : ContentPage
	{
		public UpcomingScreenDummy ()
		{
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();

            InitializeComponent ();
		}


        protected override bool OnBackButtonPressed()
        {
            Navigation.PushModalAsync(new MasterDetailPage1());
            // Returning true marks the press as handled, so the default back navigation does not
            // run.
            return true;
        }
    }
}
