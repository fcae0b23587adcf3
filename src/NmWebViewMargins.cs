/// <summary>
/// Margins of the web view from the screen edges, in pixels.
/// </summary>
public class NmWebViewMargins
{
	public int Top { get; private set; }
	public int Left { get; private set; }
	public int Bottom { get; private set; }
	public int Right { get; private set; }

	public NmWebViewMargins(int top, int left, int bottom, int right)
	{
		Top = top;
		Left = left;
		Bottom = bottom;
		Right = right;
	}
}
