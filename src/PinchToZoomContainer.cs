using System;
using Xamarin.Forms;

namespace IxnoZa
{
    /// <summary>
    /// Scales its Content with a pinch, never below 1, keeping the point under the pinch in place.
    /// The scale stays when the pinch ends.
    /// </summary>
    public class PinchToZoomContainer : ContentView
    {
        public PinchToZoomContainer()
        {
            var pinchGesture = new PinchGestureRecognizer();
            pinchGesture.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinchGesture);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (e.Status == GestureStatus.Started)
            {
                // Scaling from the top left corner lets the translation alone place the origin.
                Content.AnchorX = 0;
                Content.AnchorY = 0;
            }
            else if (e.Status == GestureStatus.Running)
            {
                // e.Scale is relative to the last update.
                double scale = Math.Max(1, Content.Scale * e.Scale);
                double originX = e.ScaleOrigin.X * Width;
                double originY = e.ScaleOrigin.Y * Height;
                Content.TranslationX = originX - (originX - Content.TranslationX) * scale / Content.Scale;
                Content.TranslationY = originY - (originY - Content.TranslationY) * scale / Content.Scale;
                Content.Scale = scale;
            }
        }
    }
}
