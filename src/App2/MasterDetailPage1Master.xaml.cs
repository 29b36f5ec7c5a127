/*
 * Builds the side menu: one MasterDetailPage1MenuItem per title, each with an Id equal to its
 * position. The list is bound to MenuItemsListView and exposed through the public ListView field.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailPage1Master : ContentPage
    {
        public ListView ListView;

        public MasterDetailPage1Master()
        {
            InitializeComponent();

            // MasterDetailPage1 opens each section by its Title.
            var titles = new[] { "Dashboard", "Hospitals", "Doctors", "Medical Stores", "Medical Labs", "Appointments", "Profile",
                "In-Patients History", "Health Records", "orders", "About", "Tset" };
            var items = new List<MasterDetailPage1MenuItem>();
            // Twelve titles give Ids 0 to 11, so "Hospitals" is 1 and "Tset" is 11; TargetType
            // keeps the item's default.
            for (int i = 0; i < titles.Length; i++)
                items.Add(new MasterDetailPage1MenuItem { Id = i, Title = titles[i] });
            MenuItemsListView.ItemsSource = items;
            ListView = MenuItemsListView;
        }
    }
}
