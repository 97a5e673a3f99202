namespace CYDAVIK.DalneTia.Activities.V1
{
    /// <summary>
    /// The bundles an activity shares with others; an activity sets the ones it needs as a mask.
    /// </summary>
    [System.Flags]
    public enum BundleType
    {
        None = 0,
        ArtToolbox = 1,
        Background = 2,
        EndDialog = 4,
        ToolMasks = 8
    }
}
