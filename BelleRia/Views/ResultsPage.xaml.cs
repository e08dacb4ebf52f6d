/*
 * Shows the results of a training session: it reads calories and total training time from the
 * shared SessionManager instance, formats them into one text block, and lists the completed
 * exercises. The finish button closes this modal page.
 */
using BelleRia.Classes;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultsPage : ContentPage
    {
        public ResultsPage()
        {
            InitializeComponent();
            ComputeResults();

            listView.ItemsSource = SessionManager.instance.completedExercises;
            finishButton.CornerRadius = Device.RuntimePlatform == "Android" ? 25 : 22;
        }

        void OnFinishButtonClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        void ComputeResults()
        {
            int kcal = SessionManager.instance.TotalCalories;
            // The total is split into whole minutes and leftover seconds, so 125 gives 2 and 5,
            // shown as 02:05 by the D2 padding.
            int minutes = SessionManager.instance.TotalTrainingTime / 60;
            int seconds = SessionManager.instance.TotalTrainingTime % 60;

            resultText.Text = BelleRia.Properties.Resources.ResultCaloriesBurned + " " + kcal + " kCal\n" + 
                              BelleRia.Properties.Resources.ResultTrainingTime + " " + minutes.ToString("D2") + ":" + seconds.ToString("D2");
        }

        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing SelectedItem means a tapped row does not stay selected.
            if (e == null)
                return;
            ((ListView)sender).SelectedItem = null;
        }
    }
}
