/*
 * A ListView subtype that adds nothing beyond its base, only its parameterless constructor.
 */
using Xamarin.Forms;

namespace Shared.Models.Controls
{
    public class ChannelsListView : ListView
    {
        public ChannelsListView()
        {
        }
    }
}
