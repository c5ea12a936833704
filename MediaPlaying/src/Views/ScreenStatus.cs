/*
 * Names three screen display sizes: full, half and minimum.
 */
namespace MediaPlaying.Views
{
    public enum ScreenStatus
    {
        Fullscreen,
        Halfscreen,
        Minimum
    }
}
