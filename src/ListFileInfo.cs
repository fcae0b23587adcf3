/// <summary>
/// Per-file entry with name, directory, count, size and version.
/// </summary>
public struct ListFileInfo
{
    public string filename;
    public string filedir;
    public int filecount;
    public int filesize;
    public int filever;
}
