using System;
using System.IO;

/// <summary>
/// Knows the medias' kinds and where their thumbnails are cached.
/// </summary>
public class MediaManager
{
	static MediaManager instance;
	static readonly string[] videoExtensions = { ".mp4", ".mov", ".avi", ".webm", ".mkv", ".m4v" };

	// The folder where the thumbnails are cached, set by the app at start.
	public string ThumbnailsFolder { get; set; }

	public static MediaManager GetInstance()
	{
		if (instance == null)
			instance = new MediaManager();
		return instance;
	}

	public bool IsVideo(string pUrl)
	{
		return Array.IndexOf(videoExtensions, Path.GetExtension(pUrl ?? "").ToLowerInvariant()) >= 0;
	}

	// The cached thumbnail keeps the file name of its media; null for a null url.
	public string GetThumbnailPath(string pUrl)
	{
		return pUrl == null ? null : Path.Combine(ThumbnailsFolder, Path.GetFileName(pUrl));
	}
}
