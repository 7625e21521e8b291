using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Measurement units numbered from SquareFeet at 0 to BigMarla at 9, each with display text.
    /// Area units and linear units such as Meters (5) and Inches (7) share one list, so a value
    /// alone does not say which kind of measure it is. Centimetres displays as Centi-meters.
    /// </summary>
    public enum PropertyDimensionType
    {
        [Description("Square Feet")]
        SquareFeet = 0,
        [Description("Square Yards")]
        SquareYards,
        [Description("Cents")] 
        Cents,
        [Description("Square Units")]
        SquareUnits,
        [Description("Acres")]
        Acres,
        [Description("Meters")]
        Meters,
        [Description("Centi-meters")]
        Centimetres,
        [Description("Inches")]
        Inches,
        [Description("Small Marla")]
        SmallMarla,
        [Description("Big Marla")]
        BigMarla
    }
}
