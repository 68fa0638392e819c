/// <summary>
/// The two source folders of the copier: the device's card folders, each ending with its separator.
/// </summary>
public static class AppPaths
{
    /// <summary>
    /// Primary source folder (the SD card).
    /// </summary>
    public static string PrimaryFolder;
    /// <summary>
    /// Secondary source folder (the USB disk).
    /// </summary>
    public static string SecondaryFolder;

    public static void SetSourceFolders()
    {
        PrimaryFolder = @"\Storage Card\";
        SecondaryFolder = @"\USB Disk\";
    }
}
