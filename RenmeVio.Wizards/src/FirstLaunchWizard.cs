/*
 * Drives a first-launch setup wizard in a modal WPF NavigationWindow, building step pages on
 * demand and wiring up their routed events. The default path runs welcome, drop spot, sign-in,
 * then autohide. The import-favorites step is reached only through GoToImportPage, and it then
 * leads on to autohide. Page events are raised again as the wizard's own events, so callers
 * subscribe to the wizard instead of to each page. Settings are kept in fields until the matching
 * page exists, after which some properties read through to that page.
 */
using RenmeVio;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace RenmeVio.Wizards
{
    public class FirstLaunchWizard
    {
        /// <summary>
        /// Each event carries the wizard as sender and EventArgs.Empty, so a subscriber learns
        /// which choice was made but not which page or control made it.
        /// </summary>
        public event EventHandler AttachedToTop;
        public event EventHandler AttachedToBottom;
        public event EventHandler AttachedToLeft;
        public event EventHandler AttachedToRight;
        public event EventHandler SetAutohideMode;
        public event EventHandler SetAlwaysVisibleMode;
        public event EventHandler SetDropSpotDisplayed;
        public event EventHandler SetDropSpotHided;
        public event EventHandler SignIn;
        public event EventHandler SignUp;
        public event EventHandler ImportFavorites;

        /// <summary>
        /// The default is the top edge. As with IsAutohide, once the autohide page exists its own
        /// edge, the one the user last chose, is the value that counts.
        /// </summary>
        private Dock _dockAttachTo = Dock.Top;
        /// <summary>
        /// Before the autohide page exists, get and set use the field. Afterwards, get reads the
        /// page and set writes to both. Example: set Left before ShowDialog, and
        /// CreateAndSetupPage_Autohide copies Left into the new page; from then on the getter
        /// returns whatever the page holds.
        /// </summary>
        public Dock AttachTo
        {
            get
            {
                if (_pageAutohide != null)
                {
                    return _pageAutohide.RenmeVioAttachedTo;
                }
                return _dockAttachTo;
            }
            set
            {
                _dockAttachTo = value;
                if (_pageAutohide != null)
                {
                    _pageAutohide.RenmeVioAttachedTo = value;
                }
            }
        }

        private bool _isAutohide;
        /// <summary>
        /// Works like AttachTo: the field is the starting value copied into the autohide page when
        /// that page is created, and after that the page's value is the one returned.
        /// </summary>
        public bool IsAutohide
        {
            get 
            {
                if (_pageAutohide != null)
                {
                    return _pageAutohide.IsAutohide;
                }
                return _isAutohide; 
            }
            set 
            {
                _isAutohide = value;
                if (_pageAutohide != null)
                {
                    _pageAutohide.IsAutohide = value;
                }
            }
        }

        private bool _isDropSpotDisplayed;
        /// <summary>
        /// Unlike the other settings, this one never reads through to a page, because drop spot
        /// pages are not kept. The two drop spot handlers update it, and each new drop spot page
        /// copies it when it loads.
        /// </summary>
        public bool IsDropSpotDisplayed
        {
            get { return _isDropSpotDisplayed; }
            set { _isDropSpotDisplayed = value; }
        }

        private bool _isNextButton_SignIn_Enabled;
        /// <summary>
        /// Reads through like AttachTo, but to the sign-in page. A value set before that page is
        /// built is applied when CreateAndSetupPage_SignIn creates it.
        /// </summary>
        public bool IsNextButton_SignIn_Enabled
        {
            get 
            {
                if (_pageSignIn != null)
                {
                    return _pageSignIn.IsNextButtonEnabled;
                }
                return _isNextButton_SignIn_Enabled;
            }
            set 
            {
                _isNextButton_SignIn_Enabled = value;
                if (_pageSignIn != null)
                {
                    _pageSignIn.IsNextButtonEnabled = value;
                }
            }
        }

        /// <summary>
        /// Assigned only in ShowDialog, so it is null before that call; this is why the public GoTo
        /// methods check it.
        /// </summary>
        private NavigationWindow _navigationWindow;
        private System.Windows.Controls.Page _pageFirst;
        /// <summary>
        /// The sign-in, import and autohide pages are cached once created, so returning to them
        /// reuses the same instance and its state. Drop spot pages are built anew on each visit.
        /// </summary>
        private Page_FirstLaunch_StepSignIn _pageSignIn;
        private Page_FirstLaunch_StepImportFavorites _pageImportFavorites;
        private Page_FirstLaunch_StepAutohide _pageAutohide;

        /// <summary>
        /// Only the welcome page is built here; the window and all later pages wait for ShowDialog
        /// and navigation.
        /// </summary>
        public FirstLaunchWizard()
        {
            // create first page
            _pageFirst = CreateAndSetupPage_Welcome();
        }

        /// <summary>
        /// Blocks until the window closes. Each call builds a new window, but any cached pages are
        /// reused in it.
        /// </summary>
        public void ShowDialog()
        {
            // create navigation window
            _navigationWindow = new NavigationWindow();
            _navigationWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            _navigationWindow.Topmost = true;
            // A fixed starting size; PageFirst_Loaded later switches the window to size itself to
            // its content.
            _navigationWindow.Width = 550;
            _navigationWindow.Height = 400;

            // display first page of wizard
            if (_pageFirst != null)
            {
                // Subscribed before Navigate so the handler is already in place when the page
                // first loads.
                _pageFirst.Loaded += PageFirst_Loaded;
                _navigationWindow.Navigate(_pageFirst);
            }

            // show wizard
            _navigationWindow.ShowDialog();
        }

        private Page_FirstLaunch_StepWelcome CreateAndSetupPage_Welcome()
        {
            // create page
            Page_FirstLaunch_StepWelcome pageStepWelcome = new Page_FirstLaunch_StepWelcome();
            pageStepWelcome.NextPage += new RoutedEventHandler(pageStepWelcome_NextPage);
            return pageStepWelcome;
        }

        /// <summary>
        /// sender is the welcome page, and navigating through its own NavigationService keeps the
        /// move inside the window that hosts it. A sender that is not a Page is ignored.
        /// </summary>
        private void pageStepWelcome_NextPage(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Page currentPage = sender as System.Windows.Controls.Page;
            if (currentPage != null)
            {
                // The drop spot step comes next; its Next leads on to the sign-in page.
                currentPage.NavigationService.Navigate(CreateAndSetupPage_DropSpot());
            }
        }

        /// <summary>
        /// Runs on every load of the welcome page, including a return by Back, and applies the same
        /// setting again each time.
        /// </summary>
        private void PageFirst_Loaded(object sender, RoutedEventArgs e)
        {
            // set initial size of navigation window
            if (_navigationWindow != null)
            {
                _navigationWindow.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            }
        }

        /// <summary>
        /// Later calls return the cached page without subscribing again, so each page event reaches
        /// the wizard only once.
        /// </summary>
        private Page_FirstLaunch_StepSignIn CreateAndSetupPage_SignIn()
        {
            if (_pageSignIn != null)
            {
                return _pageSignIn;
            }

            // create page
            _pageSignIn = new Page_FirstLaunch_StepSignIn();
            _pageSignIn.SignIn += new RoutedEventHandler(pageSignIn_SignIn);
            _pageSignIn.SignUp += new RoutedEventHandler(pageSignIn_SignUp);
            _pageSignIn.NextPage += new RoutedEventHandler(pageSignIn_NextPage);
            // Applies a value set through IsNextButton_SignIn_Enabled before this page existed.
            _pageSignIn.IsNextButtonEnabled = _isNextButton_SignIn_Enabled;
            return _pageSignIn;
        }

        private void pageSignIn_SignUp(object sender, RoutedEventArgs e)
        {
            // The delegate is copied to a local before the null check, so the call cannot fail if
            // the last subscriber is removed in between. Every relay below uses the same pattern.
            EventHandler handler = SignUp;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void pageSignIn_SignIn(object sender, RoutedEventArgs e)
        {
            EventHandler handler = SignIn;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Goes straight to autohide, so the default path skips the import step.
        /// </summary>
        private void pageSignIn_NextPage(object sender, RoutedEventArgs e)
        {
            GoToAutohidePage();
        }

        /// <summary>
        /// Lets a caller send the wizard to the import step. It does nothing before ShowDialog has
        /// created the window.
        /// </summary>
        public void GoToImportPage()
        {
            if (_navigationWindow != null)
            {
                // The return value is ignored; the call only makes sure the cached field is set
                // before navigating.
                CreateAndSetupPage_ImportFavorites();
                _navigationWindow.Navigate(_pageImportFavorites);
            }
        }

        private Page_FirstLaunch_StepImportFavorites CreateAndSetupPage_ImportFavorites()
        {
            if (_pageImportFavorites != null)
            {
                return _pageImportFavorites;
            }

            // create page
            _pageImportFavorites = new Page_FirstLaunch_StepImportFavorites();
            _pageImportFavorites.ImportFavorites += new RoutedEventHandler(pageImportFavorites_ImportFavorites);
            _pageImportFavorites.NextPage += new RoutedEventHandler(pageImportFavorites_NextPage);
            return _pageImportFavorites;
        }

        private void pageImportFavorites_ImportFavorites(object sender, RoutedEventArgs e)
        {
            EventHandler handler = ImportFavorites;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void pageImportFavorites_NextPage(object sender, RoutedEventArgs e)
        {
            GoToAutohidePage();
        }

        /// <summary>
        /// Public so callers can jump ahead. The sign-in and import steps also both end up here.
        /// </summary>
        public void GoToAutohidePage()
        {
            if (_navigationWindow != null)
            {
                CreateAndSetupPage_Autohide();
                _navigationWindow.NavigationService.Navigate(_pageAutohide);
            }
        }

        /// <summary>
        /// Follows the same create-once rule as the other cached pages. Its initial autohide flag
        /// and edge come from the wizard's fields, not from the properties.
        /// </summary>
        private Page_FirstLaunch_StepAutohide CreateAndSetupPage_Autohide()
        {
            if (_pageAutohide != null)
            {
                return _pageAutohide;
            }

            // create page
            _pageAutohide = new Page_FirstLaunch_StepAutohide();
            _pageAutohide.SetAutohideMode += new RoutedEventHandler(pageAutohide_SetAutohideMode);
            _pageAutohide.SetAlwaysVisibleMode += new RoutedEventHandler(pageAutohide_SetAlwaysVisibleMode);
            _pageAutohide.AttachToBottom += new RoutedEventHandler(pageAutohide_AttachToBottom);
            _pageAutohide.AttachToLeft += new RoutedEventHandler(pageAutohide_AttachToLeft);
            _pageAutohide.AttachToRight += new RoutedEventHandler(pageAutohide_AttachToRight);
            _pageAutohide.AttachToTop += new RoutedEventHandler(pageAutohide_AttachToTop);
            _pageAutohide.NextPage += new RoutedEventHandler(pageAutohide_NextPage);
            _pageAutohide.Loaded += new RoutedEventHandler(pageAutohide_Loaded);
            _pageAutohide.IsAutohide = _isAutohide;
            _pageAutohide.RenmeVioAttachedTo = _dockAttachTo;
            return _pageAutohide;
        }

        /// <summary>
        /// Loaded fires every time the page is navigated to, not only the first time. The wizard's
        /// edge and autohide values are therefore pushed into the page on each visit. Once the page
        /// exists, IsAutohide and AttachTo read back from this same page, so a visit keeps the
        /// user's last choice.
        /// </summary>
        private void pageAutohide_Loaded(object sender, RoutedEventArgs e)
        {
            Page_FirstLaunch_StepAutohide page = sender as Page_FirstLaunch_StepAutohide;
            if (page != null)
            {
                page.IsAutohide = this.IsAutohide;
                page.RenmeVioAttachedTo = this.AttachTo;
            }
        }

        /// <summary>
        /// Closing the window finishes the wizard and returns control from the modal ShowDialog
        /// call.
        /// </summary>
        private void pageAutohide_NextPage(object sender, RoutedEventArgs e)
        {
            Page page = sender as System.Windows.Controls.Page;
            if (page != null)
            {
                _navigationWindow.Close();
            }
        }

        private void pageAutohide_SetAlwaysVisibleMode(object sender, RoutedEventArgs e)
        {
            EventHandler handler = SetAlwaysVisibleMode;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void pageAutohide_SetAutohideMode(object sender, RoutedEventArgs e)
        {
            EventHandler handler = SetAutohideMode;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The four edge relays only forward the choice; none of them changes the wizard's AttachTo
        /// field.
        /// </summary>
        private void pageAutohide_AttachToTop(object sender, RoutedEventArgs e)
        {
            EventHandler handler = AttachedToTop;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void pageAutohide_AttachToRight(object sender, RoutedEventArgs e)
        {
            EventHandler handler = AttachedToRight;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void pageAutohide_AttachToLeft(object sender, RoutedEventArgs e)
        {
            EventHandler handler = AttachedToLeft;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void pageAutohide_AttachToBottom(object sender, RoutedEventArgs e)
        {
            EventHandler handler = AttachedToBottom;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Builds a new page and handler set on every call. Anything set on an earlier drop spot
        /// page is lost, except IsDropSpotDisplayed, which the Loaded handler restores from the
        /// wizard.
        /// </summary>
        private Page_FirstLaunch_StepDropSpot CreateAndSetupPage_DropSpot()
        {
            Page_FirstLaunch_StepDropSpot pageStepDropSpot = new Page_FirstLaunch_StepDropSpot();
            pageStepDropSpot.SetDropSpotDisplayed += new RoutedEventHandler(pageStepDropSpot_SetDropSpotDisplayed);
            pageStepDropSpot.SetDropSpotHided += new RoutedEventHandler(pageStepDropSpot_SetDropSpotHided);
            pageStepDropSpot.NextPage += new RoutedEventHandler(pageStepDropSpot_NextPage);
            pageStepDropSpot.Loaded += new RoutedEventHandler(pageStepDropSpot_Loaded);
            return pageStepDropSpot;
        }

        private void pageStepDropSpot_Loaded(object sender, RoutedEventArgs e)
        {
            Page_FirstLaunch_StepDropSpot page = sender as Page_FirstLaunch_StepDropSpot;
            if (page != null)
            {
                page.IsDropSpotDisplayed = this.IsDropSpotDisplayed;
            }
        }

        /// <summary>
        /// Moves to the cached sign-in page, so its Next button state and any other earlier state
        /// carry over.
        /// </summary>
        private void pageStepDropSpot_NextPage(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Page currentPage = sender as System.Windows.Controls.Page;
            if (currentPage != null)
            {
                Page_FirstLaunch_StepSignIn pageStepSignIn = CreateAndSetupPage_SignIn();
                currentPage.NavigationService.Navigate(pageStepSignIn);
            }
        }

        private void pageStepDropSpot_SetDropSpotHided(object sender, RoutedEventArgs e)
        {
            // Recorded before the event is raised, so a subscriber reading IsDropSpotDisplayed
            // sees the new value and a later drop spot page starts from it.
            IsDropSpotDisplayed = false;
            EventHandler handler = SetDropSpotHided;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void pageStepDropSpot_SetDropSpotDisplayed(object sender, RoutedEventArgs e)
        {
            IsDropSpotDisplayed = true;
            EventHandler handler = SetDropSpotDisplayed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
