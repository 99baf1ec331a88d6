/*
 * Base class for the scene tests: each test starts with an empty Host scene, no connection, no
 * held buttons and one frame run. Helpers capture console output and copy a prefab to a given z.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTest {
	public SceneTest () {
		Host.Clear();
		Network.Disconnect();
		Host.held.Clear();
		Host.Frame(0.02f);
	}

	protected static string output (System.Action act) {
		var before = System.Console.Out;
		var log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		try {
			act();
		} finally {
			System.Console.SetOut(before);
		}
		return log.ToString();
	}

	protected static GameObject copy (GameObject prefab, float z) =>
		(GameObject)Object.Instantiate(prefab, new Vector3(0, 0, z), prefab.transform.rotation);
}
