namespace Jalterex.Gps
{
    /// <summary>
    /// The kind of a <see cref="PlaceField"/>; format strings of <see cref="Place.ToString(string)"/> name it by number.
    /// </summary>
    public enum PlaceFieldType
    {
        None = 0,
        Street = 1,
        Address = 2
    }
}
