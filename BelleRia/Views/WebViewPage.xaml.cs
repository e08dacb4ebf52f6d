/*
 * Shows a fixed web address in an embedded web view whose back and forward buttons walk its
 * history, with a spinner during each load.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage
    {
        public WebViewPage()
        {
            InitializeComponent();

            webView.Source = "https://golfsite.example/golf-eng";
        }

        async void OnBackButtonClicked(object sender, EventArgs e)
        {
            // Once the web view has no history left, back leaves this page instead.
            if (webView.CanGoBack)
                webView.GoBack();
            else
                await Navigation.PopAsync();
        }

        void OnForwardButtonClicked(object sender, EventArgs e)
        {
            if (webView.CanGoForward)
                webView.GoForward();
        }


        /// <summary>
        /// Paired with WebviewNavigated, so the spinner shows only while a load is under way.
        /// </summary>
        void WebviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            LoadingSpinner.IsRunning = LoadingSpinner.IsVisible = true;
        }

        void WebviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            LoadingSpinner.IsRunning = false;
            LoadingSpinner.IsVisible = false;
        }
    }
}
