/*
 * Declares the file host kinds, the per-request download descriptor, and the completion callback
 * that gets the WWW, an error kind and the descriptor back.
 */
using UnityEngine;
using System;


public enum FileHostKind
{
	Facebook = 0,
	GameFile,
	DiskGameFile
}

public delegate void OnLoadFinish(WWW component,WWWErrorType error,DownloadInfo info);

public struct DownloadInfo
{		
	public bool FromInternet;
	public int Priority;
	public int Version;
	public FileHostInfo Host;
	public ResourceFileKind Type;
	public OnLoadFinish OnLoaded;
	public string FileName;
	public int Flag;
}

public enum WWWErrorType
{
	None
}

public enum ResourceFileKind
{
	None
}

public class FileHostInfo
{
}
