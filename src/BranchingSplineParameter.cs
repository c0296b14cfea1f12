using System;

/// <summary>
/// This is a serializable class for easy usage of spline in branching splines.
/// It holds a spline and a direction-parameter to judge for what direction
/// the spline is used. it also has a parameter on which position of the spline
/// the orientation point lies.
/// </summary>
[Serializable]
public class BranchingSplineParameter : BranchingSplinePath
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public BranchingSplineParameter()
    {
        // The protected base constructor runs first and has already set spline and direction.
        // These lines restate those values. Unlike the base, this parameterless constructor is
        // public.
        spline = null;
        parameter = 0f;
        direction = Direction.Forwards;
    }

    /// <summary>
    /// Constructor that preinits spline and parameter
    /// </summary>
    /// <param name="spline">Spline where opposite spline parameter lies</param>
    /// <param name="parameter">Parameter where opposite spline and this spline end</param>
    public BranchingSplineParameter(Spline spline, float parameter)
    {
        // Direction stays Forwards. Use the bool overload to get Backwards.
        this.spline = spline;
        this.parameter = parameter;
        direction = Direction.Forwards;
    }

    /// <summary>
    /// Constructor that preinits spline, parameter and direction
    /// </summary>
    /// <param name="spline">Spline where opposite spline parameter lies</param>
    /// <param name="parameter">Parameter where opposite spline and this spline end</param>
    /// <param name="forward">Direction in which this spline goes</param>
    public BranchingSplineParameter(Spline spline, float parameter, bool forward)
    {
        this.spline = spline;
        this.parameter = parameter;
        // false maps to Backwards, and the Forward property reports it back as false.
        direction = forward ? Direction.Forwards : Direction.Backwards;
    }

    /// <summary>
    /// Returns true if spline gets used forward
    /// </summary>
    public bool Forward { get { return direction == Direction.Forwards; } }

    /// <summary>
    /// Parameter where orientation point for the spline lies
    /// </summary>
    public float parameter;
}
