/*
 * Lists the four directions a movement can take: up, down, left, right.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace MediaPlaying.ViewModels
{
    public enum Movement
    {
        Up,
        Down,
        Left,
        Right
    }
}
