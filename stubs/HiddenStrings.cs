// Stand-in for the hidden string tables of 001 (g.be) and 002 (StringTable.bh).
// The code keeps its own strings hidden; they stay hidden here, so every id gives an empty string.

/// <summary>
/// Hidden strings of the map browser (001).
/// </summary>
public static class g
{
    public static string be(int id)
    {
        return string.Empty;
    }
}

/// <summary>
/// Hidden strings of the file copier (002).
/// </summary>
public static class StringTable
{
    public static string bh(int id)
    {
        return string.Empty;
    }
}
