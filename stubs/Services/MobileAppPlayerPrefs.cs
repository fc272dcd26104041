// Stand-in for the device plug-in's MobileAppPlayerPrefs (preferences kept by the app's native side): a file names it
// as its PlayerPrefs and calls nothing on it.
public static class MobileAppPlayerPrefs
{
}
