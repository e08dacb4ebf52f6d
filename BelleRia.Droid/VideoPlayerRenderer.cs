/*
 * Renders VideoPlayer on Android with one VideoView. For a ResourceVideoSource it builds a content
 * URI that ZipFileContentProvider serves, and it starts playback when AutoPlay is set. The view's
 * Prepared event marks the video ready and copies its Duration to the element. Each UpdateStatus
 * tick from the element writes back Position and a Status. isPrepared links these paths: every new
 * source clears it, and Prepared sets it.
 */
using System;
using Android.Content;
using Android.Widget;
using BelleRia.Droid;
using FormsVideoLibrary;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(VideoPlayer), typeof(VideoPlayerRenderer))]
namespace BelleRia.Droid
{
    /// <summary>
    /// Plays a VideoPlayer's ResourceVideoSource from the expansion file through
    /// ZipFileContentProvider, and reports the player's status, duration and position back to it.
    /// </summary>
    public class VideoPlayerRenderer : ViewRenderer<VideoPlayer, VideoView>
    {
        bool isPrepared;

        public VideoPlayerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<VideoPlayer> args)
        {
            base.OnElementChanged(args);

            if (args.NewElement != null)
            {
                // The VideoView is created only once and is kept when the renderer gets a new
                // element.
                if (Control == null)
                {
                    var videoView = new VideoView(Context);
                    videoView.Prepared += OnVideoViewPrepared;
                    SetNativeControl(videoView);
                }

                // SetSource uses Control, so it has to run after SetNativeControl.
                SetSource();

                args.NewElement.UpdateStatus += OnUpdateStatus;
            }

            if (args.OldElement != null)
            {
                args.OldElement.UpdateStatus -= OnUpdateStatus;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (Control != null)
            {
                Control.Prepared -= OnVideoViewPrepared;
                Control.StopPlayback();
            }

            base.Dispose(disposing);
        }

        void OnVideoViewPrepared(object sender, EventArgs args)
        {
            isPrepared = true;
            ((IVideoPlayerController)Element).Duration = TimeSpan.FromMilliseconds(Control.Duration);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(sender, args);

            if (args.PropertyName == VideoPlayer.SourceProperty.PropertyName)
                SetSource();
        }

        void SetSource()
        {
            isPrepared = false;

            // Any other source kind, or a blank path, leaves the view untouched but still clears
            // isPrepared, so later ticks report NotReady.
            if (Element.Source is ResourceVideoSource source && !string.IsNullOrWhiteSpace(source.Path))
            {
                Control.SetVideoURI(Android.Net.Uri.Parse("content://" + ZipFileContentProvider.ProviderAuthority + "/" + source.Path));

                if (Element.AutoPlay)
                    Control.Start();
            }
        }

        void OnUpdateStatus(object sender, EventArgs args)
        {
            VideoStatus status = VideoStatus.NotReady;

            if (isPrepared)
                status = Control.IsPlaying ? VideoStatus.Playing : VideoStatus.Paused;

            // Position is copied even before the video is prepared. CurrentPosition is in
            // milliseconds.
            Element.Position = TimeSpan.FromMilliseconds(Control.CurrentPosition);
            ((IVideoPlayerController)Element).Status = status;
        }
    }
}
