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
