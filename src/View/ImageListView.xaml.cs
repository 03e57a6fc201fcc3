/*
 * Lists the src of each given photo as an ImageUri in a ListView; a tapped row shows a fixed alert
 * and is then deselected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IxnoZa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageListView : ContentPage
    {
        public ObservableCollection<ImageUri> Items { get; set; }

        public ImageListView(List<Photo> lst)
        {
            InitializeComponent();

            // Items must be built before it is set as ItemsSource; bindPhotos replaces it with a
            // new collection, and a null list gives an empty one.
            bindPhotos(lst);
            MyListView.ItemsSource = Items;
        }

        void bindPhotos(List<Photo> lst)
        {
            Items = new ObservableCollection<ImageUri>();
            if (lst != null)
            {
                foreach (var photo in lst)
                    Items.Add(new ImageUri { uri = photo.src });
            }
        }

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;
            await DisplayAlert("Item Tapped", "An item was tapped.", "OK");

            //Deselect Item
            ((ListView)sender).SelectedItem = null;
        }
    }
}
