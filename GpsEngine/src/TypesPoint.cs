namespace BackInfoV10
{
    /// <summary>
    /// For select working
    /// </summary>
    public enum ModeWorkSystem : byte
    {
        
        /// <summary>
        /// Only Guide
        /// </summary>
        OnlyGuide = 0,
        
        /// <summary>
        /// Only VariableRate
        /// </summary>
        OnlyVari = 2,
        
        /// <summary>
        /// Guide and VariableRate
        /// </summary>
        GuideAndVari = 1
    }

    /// <summary>
    /// Select Fertilizer or Computer
    /// </summary>
    public enum TypeOfDoser : byte
    {
        
        /// <summary>
        /// From Computer
        /// </summary>
        Computadora,

        /// <summary>
        /// From Fertilizer
        /// </summary>
        Fertilizadora,

    }

}

namespace TypesPoint
{
    /// <summary>
    /// A point in metres relative to the job's reference (X east, Y north), or in degrees
    /// (X longitude, Y latitude). A value type: copies never share their coordinates.
    /// </summary>
    public struct CPointF
    {
        public float X;
        public float Y;

        public CPointF(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// Guide types, kept as an int in the map file's header.
    /// </summary>
    public enum TypeCuves
    {
        NoGuie,
        ABlined,
        CurvedList,
        ABLinedGuieSegment,
        Line,
        Parallel,
        Head,
        FreeLine
    }

    /// <summary>
    /// What a point given to the guides starts or ends: a curve, an AB line or a headland.
    /// </summary>
    public enum TypePointCuves
    {
        Start,
        Over,
        StartLine,
        OverLine,
        StartHead,
        OverHead
    }

    /// <summary>
    /// Where a recorded point is taken: the machine's point itself, or shifted half the work width.
    /// </summary>
    public enum TypeReferToGenerateCurve
    {
        ReferToPosSection,
        ReferToZero,
        ReferToNegSection
    }
}
