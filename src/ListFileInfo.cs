public struct ListFileInfo
{
    public string filename;
    /// <summary>
    /// filever is an int, so file versions are whole numbers.
    /// </summary>
    public int filever;
}
