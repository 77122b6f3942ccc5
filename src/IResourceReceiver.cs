/*
 * Contract for taking a named resource together with an int tag.
 */
using UnityEngine;

/// <summary>
/// 通知實作該介面之類別,
/// </summary>
public interface IResourceReceiver
{
	void ReceiverResource(string resourceName,int tag,object resource);
}
