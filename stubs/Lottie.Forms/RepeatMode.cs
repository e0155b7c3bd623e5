// Stands in for Lottie.Forms' RepeatMode: how an AnimationView repeats (the XAML sets Reverse or Infinite).
namespace Lottie.Forms
{
    public enum RepeatMode
    {
        Infinite,
        Reverse
    }
}
