namespace Kepler
{
    /// <summary>
    /// Holds the splash image (PictureBoxSplash.Image in SplashScreen.resx), which the About box
    /// shows.
    /// </summary>
    public class SplashScreen
    {
    }
}
