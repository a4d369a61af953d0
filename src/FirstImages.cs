namespace WindowStyles
{
	/// <summary>
	/// Indexes of the images in the caption bitmap strip (Resources\ImagesCaptionIDE.bmp).
	/// </summary>
	public enum FirstImages
	{
		CloseEnabled = 0		// Close button
	}
}
