namespace Pos
{
    /// <summary>
    /// The Border Types.
    /// </summary>
    public enum BorderType : sbyte
    {
        /// <summary>
        /// The None.
        /// </summary>
        None = 0, 

        /// <summary>
        /// The 2D border type.
        /// </summary>
        TwoDimensional = 1, 
        
        /// <summary>
        /// The 3D border type.
        /// </summary>
        ThreeDimensional = 2,
        Normal = 3,
        Panel = 4,
        Background = 5,
        Single = 6,
        SingleLowered = 7,
        Double = 8,
    }
}
