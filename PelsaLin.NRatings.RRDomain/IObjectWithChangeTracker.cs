namespace PelsaLin.NRatings.RRDomain
{
    /// <summary>
    /// An entity that carries its own ObjectChangeTracker.
    /// </summary>
    public interface IObjectWithChangeTracker
    {
        ObjectChangeTracker ChangeTracker { get; }
    }
}
