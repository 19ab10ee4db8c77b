namespace PelsaLin.NRatings.RRDomain
{
    /// <summary>
    /// Where an entity stands against its stored version; ObjectChangeTracker keeps it.
    /// </summary>
    public enum ObjectState
    {
        Unchanged,
        Added,
        Modified,
        Deleted
    }
}
