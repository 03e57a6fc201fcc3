/*
 * Shows one photo large with a strip of thumbnails below it, and tapping a thumbnail swaps the
 * large image. The page splits App.DisplayScreenHeight so the large image asks for 75% and the
 * strip 25%; on a screen 800 high that is 600 and 200. Every image source trims its src and caches
 * for five days, and each thumbnail sits inside a PinchToZoomContainer.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxnoZa.Model;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageFSView : ContentPage
    {
        public ImageFSView(Photo sPhoto, List<Photo> phoList)
        {
            InitializeComponent();

            var height = App.DisplayScreenHeight;

            bImg.HeightRequest = height * 0.75;
            bImg.Aspect = Aspect.AspectFit;
            bImg.Source = new UriImageSource
            {
                Uri = new Uri(sPhoto.src.Trim()),
                CachingEnabled = true,
                CacheValidity = new TimeSpan(5, 0, 0, 0)
            };

            slImage.HeightRequest = height * 0.25;

            // A null list leaves the strip empty, and photos with a null src get no thumbnail.
            if (phoList != null)
            {
                foreach (Photo photo in phoList)
                {
                    if (photo.src != null)
                    {
                        var img = new Image();
                        img.Source = new UriImageSource
                        {
                            Uri = new Uri(photo.src.Trim()),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(5, 0, 0, 0)
                        };

                        var thumbnailTap = new TapGestureRecognizer();
                        // The lambda captures the loop's photo, which C# creates fresh for each
                        // foreach pass, so every thumbnail restores its own image rather than the
                        // last one.
                        thumbnailTap.Tapped += (sender, e) =>
                        {
                            bImg.Source = new UriImageSource
                            {
                                Uri = new Uri(photo.src.Trim()),
                                CachingEnabled = true,
                                CacheValidity = new TimeSpan(5, 0, 0, 0)
                            };
                        };
                        img.VerticalOptions = LayoutOptions.FillAndExpand;
                        img.GestureRecognizers.Add(thumbnailTap);

                        slImage.Children.Add(new PinchToZoomContainer
                        {
                            Content = img
                        });
                    }
                }
            }
        }
    }
}
