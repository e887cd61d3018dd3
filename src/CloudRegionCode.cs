public enum CloudRegionCode
{
    /// <summary>Europe, BEST region</summary>
    eu,
    /// <summary>USA, East Coast</summary>
    us,
    /// <summary>Asia</summary>
    asia,
    /// <summary>Japan</summary>
    jp,
    /// <summary>Australia</summary>
    au = 5,
    /// <summary>If the Name Server could not figure out a good region (e.g. when the client uses a out of date list where a region is missing), it can send "none" region.</summary>
    none = 4
}
