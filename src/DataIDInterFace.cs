/*
 * Contract for types that supply a uint key for dictionary lookup.
 */
using UnityEngine;

public interface DataIDInterFace
{
	uint GetDictionaryKey();
}
