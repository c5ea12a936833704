using Android.App;
using Prism.Events;

namespace Shared.Droid.Services
{
    /// <summary>
    /// Holds the main activity and the app's event aggregator; nothing in the app asks more of it.
    /// </summary>
    public class MainActivityService
    {
        private readonly Activity _activity;
        private IEventAggregator _eventAggregator;

        public MainActivityService(Activity activity)
        {
            _activity = activity;
        }

        public void Init(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }
    }
}
