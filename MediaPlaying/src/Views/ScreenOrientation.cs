/*
 * Names the two screen orientations, portrait and landscape.
 */
namespace MediaPlaying.Views
{
    public enum ScreenOrientation
    {
        Portrait,
        Landscape
    }
}
