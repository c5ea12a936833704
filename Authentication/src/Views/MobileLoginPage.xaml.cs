/*
 * Login page that rearranges its logo and main layout between portrait and landscape each time the
 * page is given a new size, using proportional AbsoluteLayout bounds.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Authentication.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MobileLoginPage : ContentPage {
        public MobileLoginPage() {
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height) {
            // Portrait puts the logo across the top half and lets MainLayout fill the whole page;
            // a square size takes the landscape branch.
            if (width < height) {
                AbsoluteLayout.SetLayoutBounds(Logo, new Rectangle(0.5F, 0, 1F, 0.5F));
                AbsoluteLayout.SetLayoutFlags(Logo, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(MainLayout, new Rectangle(0.5F, 0.5F, 1F, 1F));
                AbsoluteLayout.SetLayoutFlags(MainLayout, AbsoluteLayoutFlags.All);
            } else {
                AbsoluteLayout.SetLayoutBounds(Logo, new Rectangle(0F, 0F, 0.5F, 1F));
                AbsoluteLayout.SetLayoutFlags(Logo, AbsoluteLayoutFlags.All);
                // With proportional flags, x of 1 and width 0.5 pins MainLayout to the right half,
                // beside the logo.
                AbsoluteLayout.SetLayoutBounds(MainLayout, new Rectangle(1F, 0F, 0.5F, 1F));
                AbsoluteLayout.SetLayoutFlags(MainLayout, AbsoluteLayoutFlags.All);
            }
            base.OnSizeAllocated(width, height);
        }

        private void OnSettings_Tapped(object sender, System.EventArgs e) { }
    }
}
