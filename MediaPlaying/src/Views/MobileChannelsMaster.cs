using Xamarin.Forms;

namespace MediaPlaying.Views
{
    /// <summary>
    /// The master of MobileChannelMasterDetail; a master page needs a title.
    /// </summary>
    public class MobileChannelsMaster : ContentPage
    {
        public MobileChannelsMaster()
        {
            Title = "Channels";
        }
    }
}
