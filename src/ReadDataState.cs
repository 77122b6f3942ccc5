/*
 * Load states for data: not loaded, loading, failed, or loaded.
 */
using UnityEngine;

public enum ReadDataState {
	Unload,
	Loading,
	ReadError,
	HaveLoad
}
