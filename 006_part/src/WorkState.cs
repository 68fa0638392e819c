using TypesPoint;

/// <summary>
/// The state of the GPS screen's work, shared by its handlers and timer.
/// </summary>
public static class WorkState
{
    public static bool IsPlaying;
    public static bool PlayEnabled;
    public static bool JobOpen;
    public static bool SavePending;
    public static bool SimulatorMode;
    public static bool UseCurveMachine;
    public static bool CorrectionReady;
    public static bool CameraMovePending;
    public static bool ReferenceWarned;
    public static bool CapacityWarned;
    public static bool ListsLoaded;
    public static bool CancelClose;
    public static int MissingKeyCount;
    /// <summary>
    /// The machine's point, metres relative to the job's reference.
    /// </summary>
    public static CPointF CurrentPoint;
    /// <summary>
    /// The machine's heading, degrees.
    /// </summary>
    public static float CurrentAngle;
}
