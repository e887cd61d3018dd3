[System.Flags]
public enum CloudRegionFlag
{
    /// <summary>Europe, BEST region</summary>
    eu = 1,
    /// <summary>USA, East Coast</summary>
    us = 2,
    /// <summary>Asia</summary>
    asia = 4,
    /// <summary>Japan</summary>
    jp = 8,
    /// <summary>Australia</summary>
    au = 16
}
