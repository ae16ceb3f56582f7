/*
 * Shows the Google sign-in state and lets the user log in or out. On opening, it starts an
 * authentication pass with false and a completion callback. The sign-in button later starts the
 * same call with true. The callback hides the progress bar and checks whether the user is fully
 * authenticated. If so, it shows the user's name from Config.user_info_google and offers logout;
 * if not, it shows the sign-in image. In every case it then asks the parent
 * RubricAndGradingManager to refresh its own login button.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Renvolin.Windows
{
   using Renvolin.GoogleAuthentication;
    using Renvolin.Utilities;
    using Newtonsoft.Json.Linq;
    using System.Diagnostics;

    public partial class GoogleloginWindow : Window
    {
        private GoogleAndGWDotComAuthenication g1;

        /// <summary>
        /// Kept so the completion callback can refresh the parent window's login button.
        /// </summary>
        RubricAndGradingManager Parent_rubricAndGradingManager;
        public GoogleloginWindow(RubricAndGradingManager rubricAndGradingManager)
        {

            Parent_rubricAndGradingManager = rubricAndGradingManager;
            InitializeComponent();
            statusbar.IsIndeterminate = true;
            logout_button.Visibility = Visibility.Hidden;
            g1 = new GoogleAndGWDotComAuthenication();
            
            // The callback runs later, when this background work completes, so the window opens in
            // an indeterminate progress state.
            g1.AuthenticateWithSevers_And_GetUserProfile(false, AuthorizationTest_OnFinished);

        }

        private void AuthorizationTest_OnFinished(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            button.Visibility = Visibility.Visible;
            statusbar.IsIndeterminate = false;
            statusbar.Visibility = Visibility.Collapsed;

            if (((GoogleAndGWDotComAuthenication.DetermineIfFullyAuthenticated()))==true)
            {

                // The return value is ignored, so a missing given_name leaves first_name null,
                // which string.Format renders as an empty string.
                ConfigurationNS.Config.user_info_google.TryGetValue("given_name",out JToken firstname);
                string first_name=(string)firstname;
                // The name and logout button appear only when family_name is present. Without it,
                // the window stays authenticated but shows the sign-in button.
                if (ConfigurationNS.Config.user_info_google.TryGetValue("family_name", out JToken lastname))
                {
                    string last_name=(string)lastname;
                    button.Visibility = Visibility.Collapsed;
                    UsersNameTextBox.Text = string.Format("Logged in as {0} {1}",first_name,last_name);
                    logout_button.Visibility = Visibility.Visible;
                }
            }
            else
            {
                googleloginlogo.Source = new BitmapImage(new Uri("/Assets2/btn_google_sign-in.png", UriKind.Relative));

            }
            // Passes null for both event arguments.
            Parent_rubricAndGradingManager.Update_google_login_button(null, null);

        }





        private void google_login_button_ClickAsync(object sender, RoutedEventArgs e)
        {
            // Hidden until the callback makes it visible again, so a second click cannot start
            // another pass while one is running.
            button.Visibility = Visibility.Hidden;
            g1.AuthenticateWithSevers_And_GetUserProfile(true, AuthorizationTest_OnFinished);

        }


        private void test_api_call_clickAsync(object sender, RoutedEventArgs e)
        {
            GarterelDotComAPIAccess.Test_if_GarterelAPI_TokenIsValid();

        }

        private void test_getting_api_tokens(object sender, RoutedEventArgs e)
        {
            GarterelDotComAPIAccess.Get_GarterelAPI_token();
        }

        private void Logout_Click(object sender, RoutedEventArgs e)
        {
            // Clears the login state before closing; the parent is not notified from here.
            GoogleAndGWDotComAuthenication.ClearAllLoginFields_FullyLogOut();
            M.MM("Logged out.");
            Close();
        }

        private void Privacy_policy_button_Click(object sender, RoutedEventArgs e)
        {
            // Hands the address to Process.Start, which opens it with the system's default
            // handler.
            Process.Start("https://vendor.example/privacy_policy");
            
        }

        private void Terms_of_use_button_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://vendor.example/terms_of_service");
        }

        private void Done_button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
