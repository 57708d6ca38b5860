namespace elnotec.Utilities
{
    /// <summary>
    /// Marker kinds that MarkerNameType resolves names to; a name that is not listed gets Custom.
    /// </summary>
    public enum MarkerType
    {
        None,
        Custom
    }
}
