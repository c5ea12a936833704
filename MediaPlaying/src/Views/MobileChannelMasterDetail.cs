/*
 * A master-detail page whose master is a new MobileChannelsMaster and whose detail is a new
 * MobileChannelDetail.
 */
using Xamarin.Forms;

namespace MediaPlaying.Views
{
    public class MobileChannelMasterDetail : MasterDetailPage
    {
        public MobileChannelMasterDetail()
        {
            Master = new MobileChannelsMaster();
            Detail = new MobileChannelDetail();
        }
    }
}
