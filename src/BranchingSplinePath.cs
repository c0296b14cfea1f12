using System;

/// <summary>
/// This is a serializable class for easy usage of spline in branching splines.
/// It holds a spline and a direction-parameter to judge for what direction
/// the spline is used
/// </summary>
[Serializable]
public class BranchingSplinePath
{
    /// <summary>
    /// Null after the parameterless constructor.
    /// </summary>
    public Spline spline;

    /// <summary>
    /// Direction in which the spline is used
    /// </summary>
    public Direction direction;

    /// <summary>
    /// Enum to provide the choice between forwards and backwards direction of the spline
    /// </summary>
    public enum Direction { Forwards = 0, Backwards = 1 }
    
    /// <summary>
    /// Default constructor
    /// </summary>
    protected BranchingSplinePath()
    {
        // Protected, so only subclasses create an empty path. It starts with no spline and runs
        // forwards.
        spline = null;
        direction = Direction.Forwards;
    }

    /// <summary>
    /// Standard constructor, pass spline and construct
    /// </summary>
    /// <param name="spline">Spline for the path</param>
    public BranchingSplinePath(Spline spline)
    {
        // Direction defaults to Forwards whenever it is not given.
        this.spline = spline;
        this.direction = Direction.Forwards;
    }

    /// <summary>
    /// Constructor, pass spline and direction and construct
    /// </summary>
    /// <param name="spline">Spline for path</param>
    /// <param name="direction">direction</param>
    public BranchingSplinePath(Spline spline, Direction direction)
    {
        // Backwards marks the spline as used against its own direction.
        this.spline = spline;
        this.direction = direction;
    }
}
